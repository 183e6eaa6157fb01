/*
 * Base class for list items, where the whole item object is the click target, through
 * BaseUIForm.RigisterClick.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// UI列表项基类
    /// </summary>
    public class BaseUIItem : MonoBehaviour
    {
        /// <summary>
        /// 注册点击自身的事件
        /// </summary>
        protected void RigisterBtnEvent(VoidDelegate delHandle)
        {
            BaseUIForm.RigisterClick(gameObject, delHandle);
        }
    }
}
