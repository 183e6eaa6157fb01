/*
 * Base class for UI forms. It holds the form's UIType, whose show mode UIManager reads, and
 * attaches click handlers to child objects through EventTriggerListener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// UI窗体基类
    /// </summary>
    public class BaseUIForm : MonoBehaviour
    {
        private UIType _CurrentUIType = new UIType();

        /// <summary>
        /// 当前窗体的类型
        /// </summary>
        public UIType CurrentUIType
        {
            get { return _CurrentUIType; }
            set { _CurrentUIType = value; }
        }

        /// <summary>
        /// 按名称查找子物体，注册它的按钮点击事件
        /// </summary>
        protected void RigisterButtonObjectEvent(string buttonName, VoidDelegate delHandle)
        {
            // A missing child only logs a warning, so a renamed button loses its handler without
            // any error.
            Transform button = UnityHelps.FindTheChild(gameObject, buttonName);
            if (button == null)
            {
                Debug.LogWarning(GetType().Name + " 找不到按钮 " + buttonName);
                return;
            }
            RigisterClick(button.gameObject, delHandle);
        }

        /// <summary>
        /// 点击物体时调用 delHandle(物体)
        /// </summary>
        public static void RigisterClick(GameObject go, VoidDelegate delHandle)
        {
            // Assignment replaces any earlier handler on the same object, so registering twice
            // keeps only the last one.
            EventTriggerListener.Get(go).onClick = delHandle;
        }
    }
}
