using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, then runs one command a line from standard input
/// and prints a status line after it. The README lists the commands.
/// </summary>
public static class Program {
    public const float FRAME = 0.02f;

    public static void Main(string[] args) {
        if (args.Length > 0) {
            Localization.language = args[0];
        }
        Scene.Build();
        EngineLoop.Frame(0);
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                Console.WriteLine(Run(line));
            } catch (Exception e) {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Every command starts with no key, no finger and a centred stick, then sets its own input.
    /// </summary>
    public static string Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.keyDown = KeyCode.None;
        Input.mouseHeld = false;
        UICamera.isOverUI = false;
        CnInputManager.axes.Clear();
        switch (words.FirstOrDefault()) {
            case "key":
                Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), words[1] == "Space" ? words[1] : words[1] + "Arrow");
                Frames(FRAME);
                break;
            case "stick":
                CnInputManager.axes["Horizontal"] = Number(words[1]);
                CnInputManager.axes["Vertical"] = Number(words[2]);
                Frames(words.Length > 3 ? Number(words[3]) : FRAME);
                break;
            case "touch":
                Input.mouseHeld = true;
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                UICamera.isOverUI = words.Contains("ui");
                Frames(words.Length > 3 && words[3] != "ui" ? Number(words[3]) : FRAME);
                break;
            case "release":
                Frames(FRAME);
                break;
            case "wait":
                Frames(Number(words[1]));
                break;
            case "call":
                Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "set":
                Set(Find(words[1]), words[2], words[3]);
                break;
            case "show":
                return Show(Find(words[1]));
            default:
                throw new ArgumentException("unknown command: " + line);
        }
        return Status();
    }

    static void Frames(float seconds) {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME)); i++) {
            EngineLoop.Frame(FRAME);
        }
    }

    static float Number(string text) {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static object Value(string text, Type type) {
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A name, or a path of child numbers or names below it, such as Grid/4.
    /// </summary>
    static GameObject Find(string path) {
        string[] parts = path.Split('/');
        GameObject obj = GameObject.Find(parts[0]) ?? throw new ArgumentException("no object " + parts[0]);
        foreach (string part in parts.Skip(1)) {
            Transform parent = obj.transform;
            obj = (int.TryParse(part, out int index) ? parent.GetChild(index) : parent.Cast<Transform>().First(child => child.gameObject.name == part)).gameObject;
        }
        return obj;
    }

    static Component[] Components(GameObject obj) {
        return obj.GetComponentsInChildren<Component>().Where(component => component.gameObject == obj).ToArray();
    }

    static void Call(GameObject obj, string name, string[] args) {
        foreach (Component component in Components(obj)) {
            MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
            if (method != null) {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length != args.Length) {
                    throw new ArgumentException(name + " takes " + parameters.Length + " argument(s)");
                }
                method.Invoke(component, parameters.Select((parameter, i) => Value(args[i], parameter.ParameterType)).ToArray());
                return;
            }
        }
        throw new ArgumentException("no method " + name + " on " + obj.name);
    }

    static void Set(GameObject obj, string name, string value) {
        foreach (Component component in Components(obj)) {
            FieldInfo field = component.GetType().GetField(name);
            if (field != null) {
                field.SetValue(component, Value(value, field.FieldType));
                return;
            }
        }
        throw new ArgumentException("no field " + name + " on " + obj.name);
    }

    static string Show(GameObject obj) {
        Transform transform = obj.transform;
        string text = obj.name + " active=" + obj.activeSelf + " pos=" + transform.localPosition + " scale=" + transform.localScale + " rot=" + transform.localEulerAngles;
        UIWidget widget = obj.GetComponent<UIWidget>();
        if (widget != null) {
            text += " color=" + widget.color;
        }
        if (widget is UILabel label) {
            text += " text=" + label.text;
        }
        ParticleSystem particles = obj.GetComponent<ParticleSystem>();
        if (particles != null) {
            text += " emission=" + particles.enableEmission;
        }
        return text;
    }

    static string Status() {
        MapControl map = MapControl.Instance;
        DataControl data = DataControl.Instance;
        return string.Format("map {0} tile ({1},{2}) turn {3} | sound {4} | tip {5} | heroes {6} | bottles {7}",
            map._map_index, map._player_x, map._player_y, map._turn, SoundManager.Instance._source.clip?.name ?? "-",
            Utils.Instance._tip_label.text ?? "-", string.Join(" ", data._heros.Select(hero => hero._state._hp + "/" + hero._state._mp)), data._recover_bottle);
    }
}
