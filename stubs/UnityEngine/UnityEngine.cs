// Stand-in for the Unity engine, which is not here: only the members that src/ calls, and Engine, the player
// loop that example/ and the tests run a frame at a time. The console stands in for the screen and the speakers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    // Every rotation in src/ is about z, so a rotation keeps that one angle, in degrees.
    public struct Quaternion
    {
        public float z;
        /// <summary>
        /// Only z is kept here; Unity builds the rotation from all three angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion { z = a.z + (((b.z - a.z) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0f, 1f) };
    }

    public class Object
    {
        internal bool destroyed;
        public static implicit operator bool(Object o) => o != null && !o.destroyed;
        internal Object Copy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = original.Clone(null);
            Engine.placed.Add(clone);
            return clone;
        }

        /// <summary>
        /// With no delay this removes the object at once, while Unity waits until the end of the
        /// current frame; passing a component throws here, whereas Unity removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0) Engine.timed.Add(((GameObject)obj, Engine.time + t));
            else Engine.Kill((GameObject)obj);
        }

        public static void DestroyImmediate(Object obj) => Engine.Kill((GameObject)obj);

        /// <summary>
        /// Unity also accepts a GameObject here; this stub throws an InvalidCastException for one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.kept = true;
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;
        internal bool live => !destroyed && active && (transform.parent == null || transform.parent.gameObject.live);

        public void SetActive(bool value)
        {
            active = value;
            Console.WriteLine($"{name} {(value ? "shown" : "hidden")}");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            foreach (Component component in components.Skip(1))
            {
                Component copy = (Component)component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.SetParent(parent);
            clone.transform.local = transform.local;
            clone.transform.angle = transform.angle;
            foreach (Transform child in transform.children) child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal float angle;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? local : parent.position + Turn(local, parent.rotation.z);
            set => local = parent == null ? value : Turn(value - parent.position, -parent.rotation.z);
        }

        public Quaternion rotation
        {
            get => new Quaternion { z = parent == null ? angle : parent.rotation.z + angle };
            set => angle = parent == null ? value.z : value.z - parent.rotation.z;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        /// <summary>
        /// Returns nothing, while Unity returns a Coroutine that can be stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    // A trigger sphere: two colliders touch when their centres are nearer than their radii added.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine($"sound: {gameObject.name}");
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 here; in Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => Engine.step;
    }

    public static class Input
    {
        internal static bool mouseDown;
        /// <summary>
        /// The button argument is ignored: any tap counts as every button, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    // Kept in a file in the working folder, so that what is saved survives a restart of the program.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => $"{p.Key}={p.Value}"));
        }
    }

    // Stand-in for the sign-in service: none is here, so it always answers not signed in.
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("sign-in asked: not signed in");
            callback(false);
        }
    }

    // The player loop that Unity runs: one call of Frame is one frame of a fixed 0.02 s.
    public static class Engine
    {
        public const float step = 0.02f;
        public static float time;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string load;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> placed = new List<GameObject>();
        internal static readonly List<(GameObject target, float at)> timed = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<GameObject> Live() => scene.Where(g => g.live);

        // Takes a builder's object out of the scene: a prefab gets no calls and is found by no Find.
        public static GameObject Prefab(GameObject prefab)
        {
            scene.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        public static void Frame(bool tap = false)
        {
            time += step;
            Input.mouseDown = tap;
            Call(s => !s.awoken && (s.awoken = true), "Awake");
            Call(s => s.awoken && s.enabled && !s.started && (s.started = true), "Start");
            Call(s => s.enabled, "FixedUpdate");
            List<Collider> colliders = Live().SelectMany(g => g.components.OfType<Collider>()).ToList();
            foreach (Collider a in colliders)
                foreach (Collider b in colliders)
                {
                    if (a == b || !a || !b) continue;
                    Vector3 d = a.transform.position - b.transform.position;
                    // Touching fires OnTriggerEnter with no Rigidbody and no isTrigger flag, both
                    // of which Unity requires.
                    if (d.x * d.x + d.y * d.y + d.z * d.z >= (a.radius + b.radius) * (a.radius + b.radius)) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Invoke(s, "OnTriggerEnter", b);
                }
            Call(s => s.enabled, "Update");
            foreach (var r in routines.ToList())
                if (!r.owner) routines.Remove(r);
                else if (r.at < time)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            foreach (var t in timed.ToList())
                if (t.at < time)
                {
                    timed.Remove(t);
                    if (t.target) Kill(t.target);
                }
            if (load != null)
            {
                foreach (GameObject g in scene.ToList()) if (!g.kept) Kill(g);
                Action build = scenes[load];
                load = null;
                build();
            }
            foreach (GameObject g in placed) if (g) Console.WriteLine($"{g.name} at {g.transform.position.y:0}");
            placed.Clear();
        }

        static void Call(Func<MonoBehaviour, bool> when, string method)
        {
            foreach (MonoBehaviour s in Live().ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()))
                if (s && s.gameObject.live && when(s)) Invoke(s, method);
        }

        static void Invoke(MonoBehaviour s, string method, params object[] args)
        {
            MethodInfo m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m?.Invoke(s, args) is IEnumerator routine) Resume(s, routine);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            scene.Remove(g);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value;

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                Console.WriteLine($"{gameObject.name}: {value}");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene is built again at the end of the frame by the builder that Engine.scenes has under its name.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.load = sceneName;
    }
}
