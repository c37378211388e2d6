// Stand-in for the Unity engine (namespace UnityEngine): a plain host that lets the game's scripts run, with
// only the members that src/, game/ and tests/ call. It keeps the engine's order: a scene is built and wired
// first, then Awake; each frame Start, Update, then coroutines and Invoke on scaled time; a level loads at the
// end of the frame. Nothing is drawn; PlayerPrefs live in the file that PLAYERPREFS_FILE names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be destroyed here: a component passed in fails the cast, unlike in
        /// Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        public static void DestroyImmediate(Object obj) => Engine.Remove((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }

        /// <summary>
        /// A name is matched whole, so a path with slashes finds nothing, unlike Unity's
        /// GameObject.Find, which follows a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// There is one position and no local space, so moving or reparenting a parent leaves its
        /// children where they are, unlike Unity's Transform.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void LookAt(Transform target)
        {
            double x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
            rotation = Quaternion.Euler((float)(-Math.Atan2(y, Math.Sqrt(x * x + z * z)) * 180 / Math.PI), (float)(Math.Atan2(x, z) * 180 / Math.PI), 0);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Call(this, methodName));
        public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Engine.now + time));
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored and read back, whereas Unity warns about a parameter the controller
        /// lacks.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Sprite : Object { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // Keeps a rotation as the Euler angles it was made from: all that placing cars and LookAt need.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// eulerAngles come back exactly as given, even when negative, while Unity's lie between 0
        /// and 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 s times timeScale each frame, not the measured frame time as
        /// in Unity.
        /// </summary>
        public static float timeScale = 1, deltaTime;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.level = index;
        public static void OpenURL(string url) => Debug.Log("Opening " + url);
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                var file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                if (file != path)
                {
                    path = file;
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes until
        /// PlayerPrefs.Save or quit. Values are stored without type, so GetInt reads a number saved
        /// with SetString, where Unity returns 0.
        /// </summary>
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>The host's part: the scenes by build index, the live objects and the frame loop.</summary>
    public static class Engine
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> timers = new List<(MonoBehaviour, string, double)>();
        internal static int level = -1;
        internal static double now;
        static bool building;

        static List<MonoBehaviour> Behaviours => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static object Call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);

        // Awake for every behaviour on an active object that has not had it; held back while a scene is built.
        internal static void Wake()
        {
            if (building) return;
            foreach (var b in Behaviours)
                if (b && !b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            // A yield of anything but WaitForSeconds resumes once now is reached. For a routine
            // started in Start or Update, that is later in the same frame, not the next frame as
            // in Unity.
            if (routine.MoveNext()) routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Remove(GameObject g)
        {
            if (!g) return;
            g.destroyed = true;
            objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ToList().ForEach(t => Remove(t.gameObject));
        }

        public static void Frame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Behaviours)
                if (b && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours)
                if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var r in routines.Where(r => r.at <= now).ToList())
            {
                routines.Remove(r);
                if (r.owner) Run(r.owner, r.routine);
            }
            foreach (var t in timers.Where(t => t.at <= now).ToList())
            {
                timers.Remove(t);
                if (t.owner) Call(t.owner, t.method);
            }
            doomed.ForEach(Remove);
            doomed.Clear();
            if (level < 0) return;
            var index = level;
            level = -1;
            objects.Where(g => !g.kept && g.transform.parent == null).ToList().ForEach(Remove);
            building = true;
            Scenes[index]();
            building = false;
            Wake();
        }

        /// <summary>Ends everything, kept objects too, as a fresh launch would find it.</summary>
        public static void Clear()
        {
            objects.ToList().ForEach(Remove);
            routines.Clear();
            timers.Clear();
            doomed.Clear();
            level = -1;
            Time.timeScale = 1;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image;
    }
}
