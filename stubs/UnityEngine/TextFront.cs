// Stands in for the screen, the pointer and the keyboard: reads commands (click NAME, hover NAME, drag NAME X Y,
// type NAME TEXT, wait SECONDS, quit), runs them and the player loop, and prints what is on screen after each: every open
// form (an active object with a component derived from a class named BaseUIForm) with its visible texts (those inside
// something that can be clicked listed under its name)
// and the names of what can be clicked, hovered or dragged (a slider with its value). A full-screen form (the game's
// UIFormType Normal) covers the Normal forms shown before it: the pointer does not reach them. Under [Field], each
// object in the world (a child of a root) that holds visible sliders outside any form (bars over units) with their values
// and its point on the screen of Camera.main.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class TextFront
    {
        /// <summary>Seconds of frames run after each command.</summary>
        const float Settle = 0.5f;
        static GameObject hovered;
        static HashSet<Transform> covered = new HashSet<Transform>();
        static readonly Dictionary<Type, bool> forms = new Dictionary<Type, bool>();

        public static void Run(TextReader input, TextWriter output)
        {
            PlayerLoop.RunSeconds(Settle);
            output.Write(Screen());
            string line;
            while (!Application.IsQuitting && (line = input.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                var name = string.Join(" ", words.Skip(1));
                float seconds = Settle;
                bool found = true;
                Unhover();
                switch (words[0].ToLowerInvariant())
                {
                    case "quit": return;
                    case "click": found = Click(name); break;
                    case "hover": found = Hover(name); break;
                    case "drag" when words.Length >= 4 && Number(words[^2], out var x) && Number(words[^1], out var y):
                        name = string.Join(" ", words.Skip(1).Take(words.Length - 3));
                        found = Drag(name, x, y);
                        break;
                    case "type" when words.Length >= 2:
                        name = words[1];
                        found = Type(name, string.Join(" ", words.Skip(2)));
                        break;
                    case "wait" when words.Length == 2 && Number(words[1], out seconds): break;
                    default:
                        output.WriteLine("unknown command: " + line.Trim() + " (click NAME, hover NAME, drag NAME X Y, type NAME TEXT, wait SECONDS, quit)");
                        continue;
                }
                if (!found) { output.WriteLine("no such object: " + name); continue; }
                PlayerLoop.RunSeconds(seconds);
                output.Write(Screen());
            }
        }

        static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>The first active object of that name, or at that path "A/B"; "NAME#2" is the second.</summary>
        public static GameObject Find(string nameOrPath)
        {
            int n = 1, hash = nameOrPath.LastIndexOf('#');
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n)) nameOrPath = nameOrPath.Substring(0, hash);
            else n = 1;
            var parts = nameOrPath.Split('/');
            var matches = PlayerLoop.SceneObjects().Where(g => g.name == parts[0]);
            foreach (var part in parts.Skip(1))
                matches = matches.SelectMany(g => g.transform.children.Select(c => c.gameObject).Where(c => c.active && c.name == part));
            return matches.Skip(n - 1).FirstOrDefault();
        }

        /// <summary>Button, Toggle or any pointer-click handler, on the object or the nearest parent that has one.</summary>
        public static bool Click(string name) => Act<IPointerClickHandler>(name, true, (h, e) => h.OnPointerClick(e));

        /// <summary>Pointer enter now; pointer exit at the next command.</summary>
        public static bool Hover(string name)
        {
            bool found = Act<IPointerEnterHandler>(name, false, (h, e) => h.OnPointerEnter(e));
            hovered = found ? Find(name) : null;
            return found;
        }

        /// <summary>Begin drag, drag and end drag at screen point (x, y).</summary>
        public static bool Drag(string name, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            return Act<IBeginDragHandler>(name, true, (h, e) => h.OnBeginDrag(e))
                && Act<IDragHandler>(name, true, (h, e) => h.OnDrag(e))
                && Act<IEndDragHandler>(name, true, (h, e) => h.OnEndDrag(e));
        }

        /// <summary>Types into an input field: the text of its Text (the game reads the field's text component).</summary>
        public static bool Type(string name, string text)
        {
            var t = Find(name)?.GetComponent<Text>();
            if (t is null) return false;
            t.text = text;
            return true;
        }

        static void Unhover()
        {
            if (hovered) Send<IPointerExitHandler>(hovered, false, h => h.OnPointerExit(Pointer()));
            hovered = null;
        }

        static bool Act<T>(string name, bool bubble, Action<T, PointerEventData> act) where T : class
        {
            Unhover();
            var g = Find(name);
            if (g is null) return false;
            covered = Covered();
            if (typeof(T) != typeof(IBeginDragHandler) && typeof(T) != typeof(IDragHandler) && typeof(T) != typeof(IEndDragHandler))
                Input.mousePosition = g.transform.position + new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            var data = Pointer();
            Send<T>(g, bubble, h => act(h, data));
            return true;
        }

        static PointerEventData Pointer() => new PointerEventData { position = Input.mousePosition };

        static void Send<T>(GameObject g, bool bubble, Action<T> act) where T : class
        {
            for (var t = g.transform; t is not null; t = bubble ? t.parent : null)
            {
                var handlers = Handlers<T>(t.gameObject);
                if (handlers.Length == 0) continue;
                foreach (var h in handlers) PlayerLoop.Guard(() => act(h));
                return;
            }
        }

        /// <summary>The enabled handlers of an object that the pointer can hit (no Graphic of it is disabled or has raycastTarget off).</summary>
        static T[] Handlers<T>(GameObject g) where T : class =>
            g.components.Any(c => c is Graphic { raycastTarget: false } or Graphic { enabled: false }) || InCovered(g) ? new T[0]
            : g.components.Where(c => c is T && (c is not Behaviour b || b.enabled) && (c is not Selectable s || s.interactable)).Cast<T>().ToArray();

        /// <summary>The Normal forms shown before the last one under the same parent (the canvas).</summary>
        static HashSet<Transform> Covered() => PlayerLoop.SceneObjects().Where(g => g.components.Any(c => IsForm(c.GetType()) && FormType(c) == "Normal"))
            .GroupBy(g => g.transform.parent).SelectMany(p => p.SkipLast(1)).Select(g => g.transform).ToHashSet();

        static string FormType(Component form)
        {
            var type = form.GetType().GetProperty("CurrentUIType")?.GetValue(form);
            return type?.GetType().GetField("UIForms_Type")?.GetValue(type)?.ToString();
        }

        static bool InCovered(GameObject g)
        {
            for (var t = g.transform; t is not null; t = t.parent) if (covered.Contains(t)) return true;
            return false;
        }

        static bool IsForm(Type type)
        {
            if (!forms.TryGetValue(type, out var form))
            {
                for (var t = type; t != null && !form; t = t.BaseType) form = t.Name == "BaseUIForm";
                forms[type] = form;
            }
            return form;
        }

        /// <summary>What is on screen now: the open forms, their texts and what can be clicked, hovered or dragged.</summary>
        public static string Screen()
        {
            covered = Covered();
            var objects = PlayerLoop.SceneObjects().ToList();
            var byName = objects.GroupBy(g => g.name).ToDictionary(k => k.Key, k => k.ToList());
            string Label(GameObject g) => byName[g.name].Count > 1 ? g.name + "#" + (byName[g.name].IndexOf(g) + 1) : g.name;
            var sections = new List<(string title, List<string> texts, List<string>[] acts)>();
            string lastOwner = null;
            var bars = new List<(Transform holder, string value)>();
            (string, List<string>, List<string>[]) Section(string title)
            {
                lastOwner = null;
                var s = (title, new List<string>(), new[] { new List<string>(), new List<string>(), new List<string>() });
                sections.Add(s);
                return s;
            }
            // owner: what can be clicked or dragged and holds the texts (they are listed under its name)
            void Walk(GameObject g, (string title, List<string> texts, List<string>[] acts) s, bool inForm, string owner)
            {
                var form = g.components.FirstOrDefault(c => IsForm(c.GetType()));
                if (form is not null) { s = Section("[" + form.GetType().Name + "]"); inForm = true; owner = null; }
                bool click = Handlers<IPointerClickHandler>(g).Length > 0, drag = Handlers<IBeginDragHandler>(g).Length + Handlers<IDragHandler>(g).Length > 0;
                if (click || drag) owner = Label(g);
                if (inForm)
                    foreach (var t in g.components.OfType<Text>())
                        if (t.enabled && t.text.Trim() != "")
                        {
                            var line = t.text.Trim().Replace("\r", "").Replace("\n", " | ");
                            if (click || drag) line = "  " + owner + ": " + line;   // its own text names it
                            else if (owner is null) line = "  " + g.name + ": " + line;
                            else
                            {
                                if (owner != lastOwner) s.texts.Add("  " + owner + ":");
                                line = "    " + g.name + ": " + line;
                            }
                            lastOwner = owner;
                            s.texts.Add(line);
                        }
                if (click) s.acts[0].Add(Label(g));
                if (Handlers<IPointerEnterHandler>(g).Length > 0) s.acts[1].Add(Label(g));
                if (drag) s.acts[2].Add(Label(g) + (g.components.OfType<Slider>().FirstOrDefault() is { } slider ? " (at " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
                if (!inForm && g.components.OfType<Slider>().FirstOrDefault() is { enabled: true } bar)
                {
                    var holder = g.transform;
                    while (holder.parent?.parent is not null) holder = holder.parent;
                    bars.Add((holder, g.name + " " + bar.value.ToString("0.00", CultureInfo.InvariantCulture)));
                }
                foreach (var c in g.transform.children.ToArray())
                    if (c.gameObject.active) Walk(c.gameObject, s, inForm, owner);
            }
            var scene = Section("[Scene]");
            var field = Section("[Field]");
            foreach (var root in PlayerLoop.roots.ToArray()) Walk(root, scene, false, null);
            var camera = Camera.main;
            foreach (var held in bars.GroupBy(b => b.holder))
            {
                var p = camera ? camera.WorldToScreenPoint(held.Key.position) : Vector3.zero;
                field.Item2.Add("  " + Label(held.Key.gameObject) + ": " + string.Join(", ", held.Select(b => b.value))
                    + (camera ? " at (" + p.x.ToString("0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0", CultureInfo.InvariantCulture) + ")" : ""));
            }

            var sb = new StringBuilder();
            sb.Append("== scene ").Append(SceneManager.GetActiveScene().buildIndex).Append(", ").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).AppendLine(" s ==");
            string[] verbs = { "click", "hover", "drag" };
            foreach (var (title, texts, acts) in sections)
            {
                if (texts.Count == 0 && acts.All(a => a.Count == 0) && title is "[Scene]" or "[Field]") continue;
                sb.AppendLine(title);
                texts.ForEach(t => sb.AppendLine(t));
                for (int i = 0; i < 3; i++)
                    if (acts[i].Count > 0) sb.Append("  ").Append(verbs[i]).Append(": ").AppendLine(string.Join(", ", acts[i]));
            }
            return sb.ToString();
        }
    }
}
