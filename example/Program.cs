/*
 * Drives the game scripts from standard input as the engine would. Main builds the scene, runs one
 * frame, then hands each line to Run and prints what it returns, or the error. Run clears the
 * static input state shared with the scripts (Input, UICamera, CnInputManager axes) and applies
 * the command's own input. It then advances the engine loop in frames of FRAME seconds. The call
 * and set commands reach a component's public method or field by reflection, and show describes
 * one object instead of returning the Status line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;

// Plays the engine's part: builds the scene, then runs the commands (see README) a line each.
public static class Program {
    public const float FRAME = 0.02f;

    public static void Main(string[] args) {
        if (args.Length > 0) {
            Localization.language = args[0];
        }
        Scene.Build();
        // A zero-length frame runs Start on every live behaviour before the first command, without
        // advancing time.
        EngineLoop.Frame(0);
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                Console.WriteLine(Run(line));
            } catch (Exception e) {
                // Reflection wraps what a called method throws in an outer exception, so the inner
                // message is the one printed.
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
                // Left, Right, Up and Down gain the Arrow suffix, so key Left presses LeftArrow;
                // only Space is taken as written, and any other word fails to parse.
                Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), words[1] == "Space" ? words[1] : words[1] + "Arrow");
                Frames(FRAME);
                break;
            case "stick":
                CnInputManager.axes["Horizontal"] = Number(words[1]);
                CnInputManager.axes["Vertical"] = Number(words[2]);
                // An optional third number is the hold time in seconds; without it the stick is
                // held for one frame.
                Frames(words.Length > 3 ? Number(words[3]) : FRAME);
                break;
            case "touch":
                Input.mouseHeld = true;
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                UICamera.isOverUI = words.Contains("ui");
                // The word ui anywhere marks the finger as over a widget, but a hold time only
                // counts in third place, so touch 500 400 1 ui holds 50 frames over the UI.
                Frames(words.Length > 3 && words[3] != "ui" ? Number(words[3]) : FRAME);
                break;
            case "release":
                Frames(FRAME);
                break;
            case "wait":
                Frames(Number(words[1]));
                break;
            case "call":
            case "set":
                CallOrSet(words);
                break;
            case "show":
                return Show(Find(words[1]));
            default:
                throw new ArgumentException("unknown command: " + line);
        }
        return Status();
    }

    static void Frames(float seconds) {
        // The count is seconds / FRAME rounded to the nearest whole number, at least one: 0.5
        // gives 25 frames, and 0.01 gives 0.5, which rounds to even 0 and so becomes 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME)); i++) {
            EngineLoop.Frame(FRAME);
        }
    }

    static float Number(string text) {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static object Value(string text, Type type) {
        // Enums are parsed by member name, and all else is converted with the invariant culture,
        // so set Data _recover_bottle 5 stores the int 5.
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A name, or a name and child numbers, such as Grid/4/0.
    /// </summary>
    static GameObject Find(string path) {
        string[] parts = path.Split('/');
        GameObject obj = GameObject.Find(parts[0]) ?? throw new ArgumentException("no object " + parts[0]);
        foreach (string part in parts.Skip(1)) {
            // Each later part is a child index, so Grid/4/0 is the first child of Grid's fifth
            // child; a bad index throws.
            obj = obj.transform.GetChild(int.Parse(part)).gameObject;
        }
        return obj;
    }

    /// <summary>
    /// The first component of the object with a public member of that name: the method that call
    /// presses, or the field that set fills, as the inspector would.
    /// </summary>
    static void CallOrSet(string[] words) {
        GameObject obj = Find(words[1]);
        // GetComponentsInChildren also yields descendants' components, so the filter keeps the
        // object's own, in the order they were added.
        Component component = obj.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == obj && c.GetType().GetMember(words[2]).Length > 0)
            ?? throw new ArgumentException("no " + words[2] + " on " + words[1]);
        if (words[0] == "set") {
            FieldInfo field = component.GetType().GetField(words[2]);
            field.SetValue(component, Value(words[3], field.FieldType));
        } else {
            MethodInfo method = component.GetType().GetMethod(words[2]);
            method.Invoke(component, method.GetParameters().Select((parameter, i) => Value(words[3 + i], parameter.ParameterType)).ToArray());
        }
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
        // Reads the singletons each script registers in its constructor; a sound that never played
        // shows as -, and each hero as hp/mp.
        return string.Format("map {0} tile ({1},{2}) turn {3} | sound {4} | tip {5} | heroes {6} | bottles {7}",
            map._map_index, map._player_x, map._player_y, map._turn, SoundManager.Instance._source.clip?.name ?? "-",
            Utils.Instance._tip_label.text ?? "-", string.Join(" ", data._heros.Select(hero => hero._state._hp + "/" + hero._state._mp)), data._recover_bottle);
    }
}
