// Stands in for UnityEngine's object model: Object (with Unity's "destroyed equals null"), GameObject,
// Component, Behaviour, MonoBehaviour, and the attributes the scripts put on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed Object and null compare equal through == and convert to false, while two live
    /// objects compare by reference; each GameObject keeps its components in a list and hands those
    /// of non-asset objects to PlayerLoop.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal string _name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object x, Object y) => Alive(x) && Alive(y) ? ReferenceEquals(x, y) : Alive(x) == Alive(y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);
        /// <summary>
        /// Unity's Equals also counts a destroyed object as equal to null; here Equals compares
        /// references only, so a destroyed object's Equals(null) gives false.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";
        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Prefabs.Instantiate(original);
        public static Object Instantiate(Object original) => Prefabs.Instantiate(original);
        /// <summary>Takes effect at the end of the frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0) => PlayerLoop.Doom(obj, t);
        /// <summary>Takes effect at once.</summary>
        public static void DestroyImmediate(Object obj) => PlayerLoop.Kill(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t?.parent is not null) t = t.parent;
            if (t is not null) t.gameObject.kept = true;
        }
        /// <summary>The first live component of the type on an active object of the scene.</summary>
        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.live.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, asset;
        /// <summary>Part of a placeholder prefab: children and components asked for are made blank on demand.</summary>
        internal bool blank;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false) { }
        internal GameObject(string name, Transform parent, bool asset)
        {
            _name = name;
            this.asset = asset;
            // Every GameObject gets a RectTransform here, unlike Unity, which gives a plain
            // Transform to an object made this way.
            transform = new RectTransform { go = this };
            components.Add(transform);
            if (parent is null) { if (!asset) PlayerLoop.roots.Add(this); }
            else { transform._parent = parent; parent.children.Add(transform); }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            PlayerLoop.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), false, 0);
        public Component AddComponent(Type componentType) => Add(componentType, false, 0);

        internal Component Add(Type type, bool fill, int depth)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.m_Type0.IsInstanceOfType)) Add(r.m_Type0, fill, depth);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (fill) Prefabs.Fill(c, depth);
            if (!asset) PlayerLoop.Register(c);
            return c;
        }

        /// <summary>On a placeholder, a component asked for and missing is made blank.</summary>
        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return blank && Prefabs.Creatable(typeof(T)) ? (T)(object)Add(typeof(T), true, 0) : default;
        }

        /// <summary>Plain lookup, never made on demand (the ECS stand-in matches entities with it).</summary>
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                found.AddRange(g.components.OfType<T>());
                foreach (var child in g.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        /// <summary>
        /// Any tag string works here and an unknown one gives null, unlike Unity, which throws for
        /// a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.SceneObjects().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        /// <summary>awoken: Awake has run; on: OnEnable was sent and OnDisable not yet.</summary>
        [NonSerialized] internal bool awoken, on;
        public bool enabled
        {
            get => m_Enabled;
            set { m_Enabled = value; PlayerLoop.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartRoutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form exists in this stub; Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
}
