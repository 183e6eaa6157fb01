// Stands in for Unity.Entities, the old hybrid ECS of 2018 (com.unity.entities 0.0.12-preview): ComponentSystem with
// GetEntities<T>() and [Inject], ComponentArray<T>, GameObjectArray, GameObjectEntity, [UpdateBefore].
// The world makes every ComponentSystem of the loaded game assemblies on the first frame, orders them by
// [UpdateBefore], and updates them after the MonoBehaviour Updates of every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Unity.Entities
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class UpdateBeforeAttribute : Attribute
    {
        public Type SystemType { get; }
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }
    }

    /// <summary>Marks a GameObject as an entity: its components can be found by the systems while it is active.</summary>
    public class GameObjectEntity : MonoBehaviour
    {
        internal static readonly List<GameObjectEntity> All = new List<GameObjectEntity>();
        void OnEnable() { if (!All.Contains(this)) All.Add(this); }
        void OnDisable() { All.Remove(this); }
    }

    public struct ComponentGroupArray<T> where T : struct
    {
        readonly List<T> items;
        internal ComponentGroupArray(List<T> items) { this.items = items; }
        /// <summary>
        /// Only foreach works on this stub's group, unlike Unity's ComponentGroupArray, which also
        /// has a Length and an indexer.
        /// </summary>
        public List<T>.Enumerator GetEnumerator() => items.GetEnumerator();
    }

    public struct ComponentArray<T> where T : Component
    {
        readonly T[] items;
        internal ComponentArray(T[] items) { this.items = items; }
        /// <summary>
        /// Only an indexer in this stub, unlike Unity's ComponentArray, which also has a Length;
        /// the count comes from the int Length field of the injected struct instead.
        /// </summary>
        public T this[int index] => items[index];
    }

    public struct GameObjectArray
    {
        readonly GameObject[] items;
        internal GameObjectArray(GameObject[] items) { this.items = items; }
        public GameObject this[int index] => items[index];
    }

    public abstract class ComponentSystem
    {
        /// <summary>
        /// Only OnUpdate is ever called in this stub; Unity's ComponentSystem also calls
        /// OnCreateManager when the system is made and OnDestroyManager when it goes, and neither
        /// exists here.
        /// </summary>
        protected virtual void OnUpdate() { }

        /// <summary>One T per active entity having every component T's fields name; T's fields are set to them.</summary>
        protected ComponentGroupArray<T> GetEntities<T>() where T : struct
        {
            FieldInfo[] fields = Fields<T>.All;
            var list = new List<T>();
            foreach (GameObject go in Match(fields.Select(f => f.FieldType)))
            {
                object item = default(T);
                foreach (FieldInfo f in fields) f.SetValue(item, go.GetComponent(f.FieldType));
                list.Add((T)item);
            }
            return new ComponentGroupArray<T>(list);
        }

        static class Fields<T> { internal static readonly FieldInfo[] All = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }

        internal void Update()
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.IsDefined(typeof(InjectAttribute))) field.SetValue(this, Inject(field.FieldType));
            OnUpdate();
        }

        // Fills an [Inject] struct: ComponentArray<X> fields, a GameObjectArray and an int Length, over the same entities.
        static object Inject(Type group)
        {
            FieldInfo[] fields = group.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Func<Type, Type> element = t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ComponentArray<>) ? t.GetGenericArguments()[0] : null;
            List<GameObject> gos = Match(fields.Select(f => element(f.FieldType)).Where(t => t != null));
            object value = Activator.CreateInstance(group);
            foreach (FieldInfo f in fields)
            {
                Type c = element(f.FieldType);
                if (c != null)
                {
                    Array arr = Array.CreateInstance(c, gos.Count);
                    for (int i = 0; i < gos.Count; i++) arr.SetValue(gos[i].GetComponent(c), i);
                    f.SetValue(value, Activator.CreateInstance(f.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { arr }, null));
                }
                else if (f.FieldType == typeof(GameObjectArray)) f.SetValue(value, new GameObjectArray(gos.ToArray()));
                else if (f.FieldType == typeof(int) && f.Name == "Length") f.SetValue(value, gos.Count);
            }
            return value;
        }

        static List<GameObject> Match(IEnumerable<Type> needed)
        {
            Type[] types = needed.ToArray();
            return GameObjectEntity.All.ToArray()
                .Where(e => e != null && e.gameObject.activeInHierarchy && types.All(t => e.GetComponent(t) != null))
                .Select(e => e.gameObject).ToList();
        }
    }

    static class World
    {
        static List<ComponentSystem> systems;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            PlayerLoop.AfterUpdate += Update;
            PlayerLoop.OnReset += () => { systems = null; GameObjectEntity.All.Clear(); };
        }

        static void Update()
        {
            if (systems == null) systems = Create();
            foreach (ComponentSystem s in systems)
            {
                try { s.Update(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Every concrete ComponentSystem of the assemblies built against these stand-ins, by name, then [UpdateBefore].
        static List<ComponentSystem> Create()
        {
            string stubs = typeof(World).Assembly.GetName().Name;
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.IsSubclassOf(typeof(ComponentSystem)) && !t.IsAbstract && !t.ContainsGenericParameters)
                .OrderBy(t => t.FullName, StringComparer.Ordinal).ToList();
            var ordered = new List<Type>();
            var visiting = new HashSet<Type>();
            Action<Type> visit = null;
            visit = t =>
            {
                if (ordered.Contains(t) || !visiting.Add(t)) return;
                // a system that must update before t goes first
                foreach (Type before in types.Where(o => o.GetCustomAttributes<UpdateBeforeAttribute>().Any(a => a.SystemType == t))) visit(before);
                ordered.Add(t);
            };
            types.ForEach(visit);
            return ordered.Select(t => (ComponentSystem)Activator.CreateInstance(t, true)).ToList();
        }
    }
}
