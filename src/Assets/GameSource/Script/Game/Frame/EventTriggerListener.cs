/*
 * Delivers a pointer click on its object to a single VoidDelegate. Get adds a listener only when
 * the object has none, so each object keeps one listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    /// <summary>
    /// 点击监听：按下即回调，不看按钮是否可交互（窗体自己检查条件并提示）
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public VoidDelegate onClick;

        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                // The clicked object itself is passed, so one handler can serve several buttons.
                onClick(gameObject);
            }
        }
    }
}
