// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events,
// UnityEngine.UI, TMPro, UnityEngine.Purchasing): the members the game's scripts call, and Host, the
// engine's frame loop that the example program drives. Nothing is drawn; sounds, pages and
// animations are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part that the host program drives: scene objects, frames of 1/30 s, timers in
    /// scaled time (Invoke, coroutines, delayed Destroy) and prefabs.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 30;
        public static List<GameObject> objects = new List<GameObject>();
        internal static string sceneName = "", pendingScene;
        class Timer { public float left; public Object owner; public Action act; }
        static List<Timer> timers = new List<Timer>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// A prefab: not in the scene, so it gets no frames and no ray hits; Instantiate copies it.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            if (pendingScene != null)
            {
                sceneName = pendingScene;
                pendingScene = null;
                foreach (var g in objects.Where(g => !g.kept).ToList()) Object.Destroy(g);
                if (SceneManagement.SceneManager.builders.TryGetValue(sceneName, out var build)) build();
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            var live = objects.ToList();
            Each(live, c => !c.awoken, c => { c.awoken = true; Call(c, "Awake"); Call(c, "OnEnable"); });
            Each(live, c => c.awoken && !c.started, c => { c.started = true; Call(c, "Start"); });
            Each(live, c => c.started, c => Call(c, "Update"));
            foreach (var t in timers.ToList())
            {
                if ((t.left -= Time.deltaTime) > 0) continue;
                timers.Remove(t);
                if (t.owner) t.act();
            }
        }

        static void Each(List<GameObject> live, Func<Component, bool> when, Action<Component> act)
        {
            foreach (var g in live)
                foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                    if (g && g.activeSelf && when(c)) act(c);
        }

        /// <summary>
        /// Calls a method of the component by name, private ones of base classes too; an exception
        /// is logged and play goes on, as in Unity.
        /// </summary>
        internal static void Call(Component c, string name)
        {
            if (!methods.TryGetValue((c.GetType(), name), out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(c.GetType(), name)] = m;
            }
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException); }
        }

        internal static void Later(float seconds, Object owner, Action act) => timers.Add(new Timer { left = seconds, owner = owner, act = act });

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) Later((routine.Current as WaitForSeconds)?.seconds ?? 0, owner, () => Step(owner, routine));
        }

        /// <summary>
        /// A clean engine: no objects, timers or prefs, time running and sound on.
        /// </summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Object.Destroy(g);
            timers.Clear();
            PlayerPrefs.ints.Clear();
            sceneName = "";
            pendingScene = null;
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        /// <summary>
        /// Unlike Unity, == is not overridden here, so a destroyed object still compares unequal to
        /// null; only this bool conversion treats it as gone.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            // MemberwiseClone leaves references pointing at the original's objects, where Unity
            // remaps them within the copy. The copy is also always active, where Unity keeps the
            // original's active state.
            foreach (var c in original.components.Where(c => !(c is Transform)))
                copy.Attach((Component)c.MemberwiseClone());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj) return;
            if (t > 0)
            {
                Host.Later(t, obj, () => Destroy(obj));
                return;
            }
            // Destruction takes effect at once, where Unity waits until the end of the frame. A
            // destroyed component also stays in its object's list, where Unity removes it.
            obj.destroyed = true;
            if (!(obj is GameObject g)) return;
            Host.objects.Remove(g);
            foreach (var c in g.components.Where(c => c.awoken))
            {
                Host.Call(c, "OnDisable");
                Host.Call(c, "OnDestroy");
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Host.objects.Add(this);
        }

        /// <summary>
        /// Unlike Unity, this calls no OnEnable or OnDisable and stops no coroutines; it only sets
        /// the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity runs Awake and OnEnable inside AddComponent on an active object; here they wait
        /// for the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            c.awoken = c.started = false;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Host.Later(time, this, () => Host.Call(this, methodName));
        /// <summary>
        /// The routine stops only when its owner is destroyed, while Unity also stops it when the
        /// object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// A stored field, unrelated to rotation, where Unity derives forward from the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);
        public Transform parent;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal float Dot(Vector3 b) => x * b.x + y * b.y + z * b.z;
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider, a sphere of radius 0.5, along the ray; one that the ray
        /// starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var d = direction * (1 / MathF.Sqrt(direction.Dot(direction)));
            float best = float.MaxValue;
            foreach (var c in Host.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider>()))
            {
                var o = c.transform.position - origin;
                float along = o.Dot(d), miss = o.Dot(o) - along * along;
                if (o.Dot(o) < 0.25f || miss > 0.25f) continue;
                float t = along - MathF.Sqrt(0.25f - miss);
                if (t < 0 || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = origin + d * t };
            }
            return hitInfo.collider != null;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        /// <summary>
        /// Values live only in memory for this run, where Unity saves them to disk.
        /// </summary>
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Unity picks an enabled camera tagged MainCamera; here it is the first active object's
        /// Camera, with no tag check.
        /// </summary>
        public static Camera main => Host.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-save");
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void Quit() => Console.WriteLine("quit");
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => PlayClipAtPoint(clip, transform.position);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound " + clip?.name);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Component
    {
        public void Play(string stateName) => Console.WriteLine(name + " animator " + stateName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Light : Component { }
    public class Texture : Object { }
    public class ScriptableObject : Object { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HideInInspector : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; public int order; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scenes that the host builds in code, by name.
        /// </summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// Loads at the next frame: every object not kept by DontDestroyOnLoad goes first.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("scene " + sceneName);
            // A name with no builder still clears the scene and becomes the active scene's name,
            // where Unity refuses to load a scene not in the build.
            Host.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>
        /// Only listeners added in code run; Unity's UnityEvent also calls those set in the
        /// inspector.
        /// </summary>
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}

// Unity's in-app purchasing: the game names the namespace and calls nothing of it.
namespace UnityEngine.Purchasing { }
