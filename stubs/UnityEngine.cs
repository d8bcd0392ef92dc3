// Stand-in for the Unity engine: the few types the scripts call, plus the engine's frame
// (EngineLoop) for the example and the tests to run. No renderer, physics or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Takes effect at once here, removing the object from its parent and from Find; Unity
        /// destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.transform.parent = null;
                foreach (GameObject child in go.GetComponentsInChildren<Transform>().Select(t => t.gameObject)) {
                    child.destroyed = true;
                    GameObject.all.Remove(child);
                }
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Copies the object with its children and components. Fields that point inside the
        /// original point at the matching part of the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent) {
            // Unlike Unity, the copy keeps the original's name without (Clone), copies every field
            // including private ones, and gets no Awake.
            var copies = new Dictionary<object, object>();
            GameObject copy = Copy(original, copies);
            foreach (Component component in copies.Values.OfType<Component>()) {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    object value = field.GetValue(component);
                    if (value != null && copies.ContainsKey(value)) {
                        field.SetValue(component, copies[value]);
                    }
                }
            }
            copy.transform.parent = parent;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> copies) {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1)) {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            // Rotation is not copied here, unlike Unity, which keeps the original's rotation.
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Transform child in original.transform) {
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        bool _active = true;
        public Transform transform;

        public GameObject(string name) {
            this.name = name;
            all.Add(this);
            // The transform is always the first component.
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) {
            _active = value;
        }

        /// <summary>
        /// Unity calls Awake on the new component at once; this stub calls nothing until Start in
        /// the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are included here; Unity leaves them out unless includeInactive is
        /// true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Finds inactive objects too, the first created with the name; Unity's Find returns only
        /// active ones.
        /// </summary>
        public static GameObject Find(string name) {
            return all.Find(go => go.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            EngineLoop.Run(this, routine);
        }
    }

    public class Transform : Component, IEnumerable {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent {
            get { return _parent; }
            // Local position and scale stay as they were; Unity's parent setter keeps the world
            // position instead.
            set {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Angles add up without wrapping, so they can pass 360; Unity reports Euler angles within
        /// 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public struct Vector2 {
        public float x, y;
        public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
    }

    public struct Vector3 {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public static Vector3 ClampMagnitude(Vector3 v, float max) { return v.magnitude > max ? v * (max / v.magnitude) : v; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color {
        public float r, g, b, a;
        public static readonly Color white = new Color(1, 1, 1), black = new Color(0, 0, 0), cyan = new Color(0, 1, 1);
        public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f), yellow = new Color(1, 0.92f, 0.016f);
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// t is not clamped here; Unity's Lerp clamps it to 0 to 1.
        /// </summary>
        public static Color Lerp(Color from, Color to, float t) {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
        public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public static class Mathf {
        public static float Abs(float value) { return Math.Abs(value); }
    }

    public enum KeyCode { None, LeftArrow, RightArrow, UpArrow, DownArrow, Space }

    // Screen, Input and Time are set by whoever plays the engine's part.
    public static class Screen {
        public static int width = 1000, height = 800;
    }

    public static class Input {
        public static KeyCode keyDown;
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        /// <summary>
        /// True on every frame while keyDown is set; Unity's is true only on the frame the key went
        /// down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
    }

    public static class Time {
        public static float deltaTime;
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Canvas : Behaviour {
    }

    public class ParticleSystem : Component {
        public bool enableEmission = true;
    }

    public class AudioClip : Object {
    }

    /// <summary>No audio device: the clip last played stays in clip.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public void Play() { }
    }

    /// <summary>
    /// The engine's frame: Start once, then Update, on every active and enabled MonoBehaviour,
    /// then the coroutines that are due (null: next frame; WaitForSeconds: after that long).
    /// </summary>
    public static class EngineLoop {
        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        static List<Routine> _routines = new List<Routine>();

        // Unloads the scene.
        public static void Reset() {
            GameObject.all.Clear();
            _routines.Clear();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body) {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) {
                _routines.Add(routine);
            }
        }

        static bool Step(Routine routine) {
            if (!routine.body.MoveNext()) {
                return false;
            }
            routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
            return true;
        }

        static bool Live(Behaviour behaviour) {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void Call(MonoBehaviour behaviour, string method) {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
        }

        public static void Frame(float delta_time) {
            Time.deltaTime = delta_time;
            Routine[] routines = _routines.ToArray();
            MonoBehaviour[] behaviours = GameObject.all.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(Live)) {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in routines) {
                if (routine.owner.gameObject.destroyed || !routine.owner.gameObject.activeInHierarchy) {
                    _routines.Remove(routine);
                    continue;
                }
                routine.wait -= delta_time;
                if (routine.wait <= 1e-4f) {
                    if (!Step(routine)) {
                        _routines.Remove(routine);
                    }
                }
            }
        }
    }
}
