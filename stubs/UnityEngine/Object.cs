// A plain stand-in for the Unity engine: objects, components, the scene and its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool dead;

        internal virtual bool Dead => dead;

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.Dead;

        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Gone(o);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored and the original must be a GameObject, unlike
            // Unity, which applies the rotation and, given a component, clones that component's
            // whole object.
            GameObject clone = (original as GameObject).Clone(null);
            clone.transform.position = position;
            return clone as T;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool Dead => dead || transform.parent is object && transform.parent.gameObject.Dead;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here, whereas Unity calls Awake during AddComponent
            // when the object is active.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T found = GetComponent<T>();
            return found != null ? found : transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Stand-in only: takes a prefab and its children out of the scene.</summary>
        public void KeepOutOfScene()
        {
            Engine.objects.Remove(this);
            transform.children.ForEach(t => t.gameObject.KeepOutOfScene());
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent is null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                // Every field is copied as is, so references keep pointing at the original's
                // objects. Unity copies only serialized fields and repoints references within the
                // cloned hierarchy to the clones.
                Component k = (Component)c.Copy();
                k.gameObject = copy;
                k.started = false;
                copy.components.Add(k);
            }
            transform.children.ForEach(t => t.gameObject.Clone(copy.transform));
            return copy;
        }

        internal void Message(string method, params object[] args) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(method, args));
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal override bool Dead => dead || gameObject.Dead;

        internal object Copy() => MemberwiseClone();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal void Call(string method, params object[] args)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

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

        public Vector3 position
        {
            // Only parent positions add up here, whereas Unity's world position also applies each
            // parent's rotation and scale.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void LoadLevel(int index) => SceneManager.LoadScene(index);

        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>Stand-in only: the loaded scene and the frame that Unity's player loop runs.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();

        internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static void Send(string method) => Live<MonoBehaviour>().ForEach(b => b.Call(method));

        /// <summary>Loads a scene asked for since the last frame, then runs one frame of it.</summary>
        public static void RunFrame()
        {
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                objects.ForEach(g => g.dead = true);
                objects.Clear();
                destroys.Clear();
                SceneManager.builders[index]();
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // Exactly one FixedUpdate and one physics step run per frame, unlike Unity, which runs
            // as many as the elapsed time needs, possibly none.
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            Live<Animator>().ForEach(a => a.Tick());
            Time.time += Time.deltaTime;
            foreach (var d in destroys.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                d.obj.dead = true;
                destroys.Remove(d);
            }
            objects.RemoveAll(g => g.Dead);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pending;

        /// <summary>Stand-in only: what builds the scene of this build index.</summary>
        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        public static void LoadScene(int buildIndex) => pending = buildIndex;
    }
}
