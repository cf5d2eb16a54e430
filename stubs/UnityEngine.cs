// Stand-in for the Unity engine, which is not on these machines and is not rebuilt: the members
// that src/ calls, and a small player loop (Player). Nothing is rendered; what a player would see
// or hear is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// An object counts as false here only when the reference is null; Unity also gives false
        /// for an object that has been destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => (object)o != null;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Player.Print(name + (value ? " on" : " off"));
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>A Transform subclass (RectTransform) takes the place of the plain one.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Player.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Player.invokes.Add((Time.time + time, this, methodName));

        /// <summary>
        /// Nothing is returned, where Unity returns a Coroutine; the routine runs to its first
        /// yield at once, as in Unity.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);

        internal void Send(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Position and angles are kept as they are set: a parent does not move its children.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>Moves in local space, turned by the yaw (the only axis that the scripts turn).</summary>
        public void Translate(Vector3 translation)
        {
            float yaw = localEulerAngles.y * MathF.PI / 180f;
            position += new Vector3(translation.x * MathF.Cos(yaw) + translation.z * MathF.Sin(yaw), translation.y,
                translation.z * MathF.Cos(yaw) - translation.x * MathF.Sin(yaw));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// deltaTime is always 1/32 s scaled by timeScale, unlike Unity, where it follows the real
        /// time of each frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var value) && value is float f ? f : 0f;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>The developer's log, which a player does not see: it goes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>identifier and companyName are the player settings, set by the host.</summary>
    public static class Application
    {
        public static string identifier, companyName;
        /// <summary>
        /// Quit only prints, and the process keeps running, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => Player.Print("quit");
        /// <summary>
        /// The address is printed and nothing is opened, unlike Unity, which hands it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url) => Player.Print("open " + url);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public bool GetBool(string name) => flags.TryGetValue(name, out var value) && value;

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
                Player.Print(gameObject.name + " animates " + name + " " + value);
            flags[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;

        public float volume
        {
            get => level;
            set { level = value; Player.Print(gameObject.name + " volume " + value); }
        }

        public void PlayOneShot(AudioClip clip) => Player.Print("sound " + clip.name);
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component { }

    public class CapsuleCollider : Collider
    {
        public float height = 2f;
    }

    /// <summary>
    /// The player loop. The host registers a builder for each scene, loads the first one and runs
    /// frames; a frame runs Awake, Start and Update, then the Invokes and coroutines that are due, and
    /// then a scene that SceneManager.LoadScene asked for.
    /// </summary>
    public static class Player
    {
        public const float frameTime = 1f / 32f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(float due, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static readonly List<(float due, MonoBehaviour owner, IEnumerator routine)> routines = new List<(float, MonoBehaviour, IEnumerator)>();
        internal static string pendingScene;
        static bool building;

        public static void Print(string line)
        {
            if (!building)
                Console.WriteLine(line);
        }

        public static void Load(string scene)
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            pendingScene = null;
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            Print("scene " + scene);
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var b in live.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
                b.Send("Update");
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                invoke.owner.Send(invoke.method);
            }
            foreach (var routine in routines.Where(r => r.due <= Time.time).ToList())
            {
                routines.Remove(routine);
                if (routine.owner.gameObject.activeInHierarchy)
                    Step(routine.owner, routine.routine);
            }
            if (pendingScene != null)
                Load(pendingScene);
        }

        /// <summary>Runs the frames of this many seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += frameTime)
                Frame();
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), owner, routine));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown;
        public string text { get => shown; set { shown = value; Player.Print(gameObject.name + " says " + value); } }
    }

    public class Image : Behaviour
    {
        Sprite shown;
        /// <summary>
        /// Setting a null sprite throws here, because value.name is read, unlike Unity, which
        /// accepts null.
        /// </summary>
        public Sprite sprite { get => shown; set { shown = value; Player.Print(gameObject.name + " shows " + value.name); } }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
