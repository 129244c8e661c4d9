// Stand-in for the Unity engine (not Unity itself): the core types that the game's scripts call,
// and a small frame loop that runs them in the engine's order. The start drives it through Engine.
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

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name, original.tag);
            copy.components.AddRange(original.components.Skip(1).Select(c => c.CopyTo(copy)));
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        // The object leaves the scene at the end of the frame; from now on it gets no more calls.
        public static void Destroy(GameObject obj) => obj.destroyed = true;

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.live).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        internal bool destroyed;
        internal readonly List<Component> components = new();

        // A prefab is made with inScene false: it is only copied by Instantiate.
        public GameObject(string name, string tag = "Untagged", bool inScene = true)
        {
            this.name = name;
            this.tag = tag;
            AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        internal bool live => activeSelf && !destroyed;
        public Transform transform => (Transform)components[0];
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this returns nothing, and a yield of anything but WaitForSeconds waits
        /// zero seconds, so a coroutine started in Update resumes later in the same frame instead
        /// of the next.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 right => localRotation * Vector3.right;
        /// <summary>
        /// There are no parents here: right and forward come from localRotation alone, which in
        /// Unity gives the world directions only for a root object.
        /// </summary>
        public Vector3 forward => localRotation * Vector3.forward;
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s here, 50 frames a second, where Unity measures each
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape = 27 }
    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static bool quit;
        public static void Quit() => quit = true;
    }

    // The start holds axes at a value and adds mouse buttons (int) and keys (KeyCode) to down
    // for the next frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<object> down = new();
        /// <summary>
        /// An axis never set reads 0 here, unlike Unity, which throws for an axis missing from its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new();
        internal static readonly List<GameObject> objects = new();
        internal static string scene, next;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new();
        static readonly HashSet<(Collider, Collider)> touching = new();
        static double now;

        // A new game: everything is reset and the scene built at once.
        public static void Boot(string sceneName)
        {
            Input.axes.Clear();
            Input.down.Clear();
            Cursor.lockState = CursorLockMode.None;
            Application.quit = false;
            now = 0;
            Open(sceneName);
        }

        static void Open(string sceneName)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            routines.Clear();
            touching.Clear();
            scene = sceneName;
            next = null;
            scenes[sceneName]();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Application.quit; i--) Frame();
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            Triggers();
            foreach (var b in Behaviours().Where(b => b.started).ToList())
                if (b.enabled && b.gameObject.live) Call(b, "Update");
            foreach (var r in routines.Where(r => r.at <= now + 1e-6).ToList())
            {
                routines.Remove(r);
                if (!r.owner.gameObject.destroyed) Resume(r.owner, r.routine);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.down.Clear();
            if (next != null) Open(next);
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.Where(o => o.live).SelectMany(o => o.components.OfType<Behaviour>());

        // Two enabled colliders of live objects touch when their spheres overlap; each start of a
        // touch calls OnTriggerEnter on the behaviours of both, with the other's collider.
        static void Triggers()
        {
            // Unlike Unity, no Rigidbody is needed for a trigger, and every collider is a sphere.
            var colliders = Behaviours().OfType<Collider>().ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    bool overlap = a.enabled && b.enabled && a.gameObject.live && b.gameObject.live && a.gameObject != b.gameObject
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (!overlap) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        Send(a.gameObject, b);
                        Send(b.gameObject, a);
                    }
                }
        }

        static void Send(GameObject to, Collider other)
        {
            foreach (var b in to.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnTriggerEnter", other);
        }

        static void Call(Component target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Runs a coroutine to its next yield and has it wait the seconds it asks for.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}
