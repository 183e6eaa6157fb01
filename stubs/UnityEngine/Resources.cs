// Stands in for UnityEngine.Resources and for the prefabs and art that are not here: text assets are read
// from files under Resources.Root; a GameObject load gives a blank placeholder prefab holding the game's
// MonoBehaviour of the same name; other assets are blank. Prefabs does Instantiate (clone a tree) and the
// placeholder rules (serialized fields, children and components made blank on demand).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The prefabs' layout where it matters: array lengths by "Type.field" (the start program sets them), else 12.</summary>
        public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
        /// <summary>Serialized fields that point at an object the code also finds by name: object name by "Type.field" or "Type.field[i]" (the start program sets them), else the field's name.</summary>
        public static readonly Dictionary<string, string> FieldObjects = new Dictionary<string, string>();
        /// <summary>The rest of a prefab's layout, by component class: run on a placeholder's component once its fields are filled, before Awake (persistent listeners, items the prefab holds; the start program sets them).</summary>
        public static readonly Dictionary<string, Action<Component>> Layouts = new Dictionary<string, Action<Component>>();
        /// <summary>The folder that stands in for the game's Resources folders.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> behaviours = new Dictionary<string, Type>();
        static int assemblyCount;

        internal static void Reset() => loaded.Clear();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset)) return (T)(Object)Text(Path.Combine(Root, path));
            var key = typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out var asset))
                loaded[key] = asset = typeof(T) == typeof(GameObject) ? Prefab(path) : Prefabs.Asset(typeof(T), Path.GetFileName(path));
            return (T)asset;
        }

        /// <summary>The text assets in the folder and below it.</summary>
        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => f.EndsWith(".txt") || f.EndsWith(".json"))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)Text(Path.ChangeExtension(f, null))).ToArray();
        }

        /// <summary>A prefab that the start program lays out itself: an asset, not a placeholder (nothing is made on demand).</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            var g = new GameObject(name, null, true);
            foreach (var t in components) g.AddComponent(t);
            return g;
        }

        static TextAsset Text(string file)
        {
            foreach (var ext in new[] { ".txt", ".json" })
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { _name = Path.GetFileName(file) };
            return null;
        }

        static GameObject Prefab(string path)
        {
            var name = path.TrimEnd('/').Split('/').Last();
            var g = new GameObject(name, null, true) { blank = true };
            var type = Behaviour(name);
            if (type != null) g.Add(type, false, 0);
            return g;
        }

        /// <summary>The game's MonoBehaviour class of that simple name, in any loaded assembly.</summary>
        static Type Behaviour(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length != assemblyCount)
            {
                assemblyCount = assemblies.Length;
                behaviours.Clear();
                foreach (var a in assemblies.Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters) behaviours.TryAdd(t.Name, t);
                }
            }
            return behaviours.TryGetValue(name, out var type) ? type : null;
        }
    }

    internal static class Prefabs
    {
        const int ArrayLength = 12, MaxDepth = 4;

        internal static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not Component && original is not GameObject) return original.Copy();
            var map = new Dictionary<Object, Object>();
            var saved = PlayerLoop.deferred;
            var woken = PlayerLoop.deferred = new List<Component>();
            try
            {
                var source = (original as Component)?.gameObject ?? (GameObject)original;
                var made = new List<Component>();
                Copy(source, null, map, made)._name = source._name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                foreach (var c in made)
                {
                    if (c.gameObject.blank) Fill(c, 0);
                    PlayerLoop.Register(c);
                }
            }
            finally { PlayerLoop.deferred = saved; }
            foreach (var c in woken) PlayerLoop.Wake(c);
            return map[original];
        }

        /// <summary>The object tree with components of the same classes, not yet filled in nor registered.</summary>
        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var g = new GameObject(source._name, parent, false) { tag = source.tag, active = source.active, blank = source.blank };
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (var c in source.components)
                if (c is not Transform)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = g;
                    g.components.Add(copy);
                    map[c] = copy;
                    made.Add(copy);
                }
            foreach (var child in source.transform.children) Copy(child.gameObject, g.transform, map, made);
            return g;
        }

        /// <summary>Copies the serialized fields (all fields of the engine's own classes), pointing references
        /// into the copied tree; events start empty; lists are copied.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object Map(object v)
            {
                switch (v)
                {
                    case Object o: return map.TryGetValue(o, out var m) ? m : o;
                    case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i)), i);
                        return copy;
                    case UnityEventBase e: return Activator.CreateInstance(e.GetType());
                    case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                        return Activator.CreateInstance(v.GetType(), l);
                }
                return v;
            }
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || Serialized(f)))
                        f.SetValue(to, Map(f.GetValue(from)));
        }

        static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;

        internal static bool Creatable(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        /// <summary>Gives a placeholder's empty serialized fields of engine-object types blank children
        /// (named after the field) or blank assets; arrays get blank elements.</summary>
        internal static void Fill(Component c, int depth)
        {
            if (depth > MaxDepth) return;
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    var type = f.FieldType;
                    if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                    {
                        if (f.GetValue(c) is Array { Length: > 0 }) continue;
                        if (!Resources.ArrayLengths.TryGetValue(t.Name + "." + f.Name, out var n)) n = ArrayLength;
                        var a = Array.CreateInstance(type.GetElementType(), n);
                        for (int i = 0; i < n; i++)
                        {
                            var name = f.Name + "[" + i + "]";
                            a.SetValue(Blank(c, Resources.FieldObjects.TryGetValue(t.Name + "." + name, out var e) ? e : name, type.GetElementType(), depth), i);
                        }
                        f.SetValue(c, a);
                    }
                    else if (typeof(Object).IsAssignableFrom(type) && f.GetValue(c) is null)
                        f.SetValue(c, Blank(c, Resources.FieldObjects.TryGetValue(t.Name + "." + f.Name, out var o) ? o : f.Name, type, depth));
                }
            if (Resources.Layouts.TryGetValue(c.GetType().Name, out var layout)) layout(c);
        }

        static Object Blank(Component owner, string name, Type type, int depth)
        {
            if (type == typeof(GameObject)) return Child(owner.transform, name).gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return Child(owner.transform, name);
            if (!typeof(Component).IsAssignableFrom(type)) return Asset(type, name);
            if (!Creatable(type)) return null;
            var g = Child(owner.transform, name).gameObject;
            return g.components.FirstOrDefault(type.IsInstanceOfType) ?? g.Add(type, true, depth + 1);
        }

        /// <summary>The placeholder's child of that name, made blank if missing.</summary>
        internal static Transform Child(Transform parent, string name) =>
            parent.children.Find(c => c.name == name) ?? new GameObject(name, parent, parent.gameObject.asset) { blank = true }.transform;

        /// <summary>A blank asset (Sprite, Material, Font, ...) with that name.</summary>
        internal static Object Asset(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset._name = name;
            return asset;
        }
    }
}
