/*
 * On every enable, shrinks the object to 0.9 scale, then tweens it back to full size over 0.8
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

namespace WELRINOR
{
    /// <summary>
    /// 界面打开缩放动画
    /// </summary>
    public class UIOpenAnimator : MonoBehaviour
    {
        private void OnEnable()
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.InOutElastic);
        }
    }
}
