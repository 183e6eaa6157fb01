// Stands in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: UI components that keep
// their state (texts, images, buttons, toggles and groups, sliders, scrollbars, layout groups), events
// with listeners, and the pointer handler interfaces the text front calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        /// <summary>
        /// Only listeners added through AddListener are called; Unity also calls listeners set up
        /// in the Inspector.
        /// </summary>
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;
        bool m_RaycastTarget = true;
        public Color color { get => m_Color; set => m_Color = value; }
        public Material material { get => m_Material; set => m_Material = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        /// <summary>Blank sprites have no size: nothing to do.</summary>
        public void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        Font m_Font;
        int m_FontSize = 14;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    }

    public class Selectable : MonoBehaviour
    {
        bool m_Interactable = true;
        /// <summary>A placeholder gets a blank graphic here.</summary>
        public Graphic targetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        internal bool Clickable => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
        /// <summary>
        /// The event data is ignored, so any pointer button counts, where Unity's Button reacts
        /// only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Clickable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        ToggleEvent m_OnValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;
        public ToggleEvent onValueChanged => m_OnValueChanged;
        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        /// <summary>A change fires onValueChanged; switching on turns the rest of the group off first.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group is not null)
                    foreach (var other in PlayerLoop.live.OfType<Toggle>().Where(t => t != this && t.group == group).ToList())
                        other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// In a group a click always turns the toggle on, as Unity does when the group disallows
        /// switching off; the pointer button is not checked, unlike Unity, which answers only the
        /// left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Clickable) isOn = group is not null || !isOn; }
    }

    /// <summary>
    /// Unity's ToggleGroup has allowSwitchOff, off by default; this stub has no members, and Toggle
    /// behaves as if that setting were off.
    /// </summary>
    public class ToggleGroup : MonoBehaviour { }

    /// <summary>Values from 0 to 1; a drag sets the value from the pointer's x across the screen.</summary>
    public class Slider : Selectable, IDragHandler
    {
        float m_Value;
        /// <summary>
        /// The setter does not clamp, unlike Unity, which clamps to minValue and maxValue (0 and 1
        /// by default).
        /// </summary>
        public float value { get => m_Value; set => m_Value = value; }
        public void OnDrag(PointerEventData eventData) { if (Clickable) value = Mathf.Clamp01(eventData.position.x / Screen.width); }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour { }

    public class LayoutGroup : MonoBehaviour
    {
        TextAnchor m_ChildAlignment;
        public TextAnchor childAlignment { get => m_ChildAlignment; set => m_ChildAlignment = value; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        Vector2 m_CellSize = new Vector2(100, 100);
        int m_ConstraintCount = 2;
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = value; }
    }
}
