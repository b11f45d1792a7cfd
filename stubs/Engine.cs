// Stand-in for the Unity engine, not the engine: objects, components, the frame loop, coroutines and scenes,
// with only the members that this game's scripts, its example host and its tests call.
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
        /// Ignores the rotation and copies components shallowly, so a field that points at the
        /// original object or its parts still does so in the copy; Unity points such references at
        /// the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(GameObject obj) => obj.destroyed = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, destroyed;
        internal readonly List<Component> components = new();

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) Host.objects.Add(this);
        }

        /// <summary>An object that the host keeps out of the running scene, to instantiate.</summary>
        public static GameObject Prefab(string name) => new(name, false);

        internal bool alive => active && !destroyed;
        public Transform transform => (Transform)components[0];
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector2 position;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName) =>
            Host.Resume(this, (IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The engine's part that the host drives: one call of Frame is one frame of 1/60 s.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new();
        static readonly List<(MonoBehaviour owner, IEnumerator body, double at)> routines = new();
        static readonly Dictionary<string, Action> builders = new();
        internal static string next;
        static double time, fixedTime;

        public static string Scene { get; private set; }
        public static bool Quit;
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.alive).ToList();

        public static void Register(string scene, Action build) => builders[scene] = build;

        public static void Frame()
        {
            foreach (var component in Live<Component>())
                if (!component.started)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            double step = Time.timeScale / 60.0;
            time += step;
            for (fixedTime += step; fixedTime >= 0.02; fixedTime -= 0.02)
            {
                foreach (var component in Live<Component>()) if (component.started) Call(component, "FixedUpdate");
                Physics2D.Step(0.02f);
            }
            foreach (var component in Live<Component>()) if (component.started) Call(component, "Update");
            Input.pressed.Clear();
            foreach (var routine in routines.ToList())
                if (!routine.owner.gameObject.alive) routines.Remove(routine);
                else if (time >= routine.at)
                {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.body);
                }
            objects.RemoveAll(o => o.destroyed);
            if (next == null) return;
            if (builders.TryGetValue(next, out var build))
            {
                objects.ForEach(o => o.destroyed = true);
                objects.Clear();
                routines.Clear();
                Scene = next;
                build();
            }
            else Debug.Log($"Scene '{next}' couldn't be loaded");
            next = null;
        }

        internal static List<T> Live<T>() => Objects.SelectMany(o => o.components).OfType<T>().ToList();

        internal static MethodInfo Method(Type type, string name) =>
            type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal static void Call(Component component, string name, params object[] args)
        {
            var method = Method(component.GetType(), name);
            if (method == null || !component.gameObject.alive) return;
            try { method.Invoke(component, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            // A routine started in Start or Update that yields null is due at once, so the same
            // frame's routine pass resumes it; Unity resumes it on the next frame.
            if (body.MoveNext()) routines.Add((owner, body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public static class Time
    {
        static float scale = 1;
        public static float timeScale
        {
            get => scale;
            set { if (value >= 0 && value <= 100) scale = value; }
        }
    }

    public static class Application
    {
        public static void Quit() => Host.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.next = sceneName;
    }
}
