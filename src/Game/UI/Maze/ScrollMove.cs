/*
 * Slides the object down from its start by a fraction of Length. Each frame the fraction moves
 * toward the value given to Move at Speed per second.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 迷宫地图背景滚动: 启用时逐帧向下滚到目标位置(Move 设定 0..1, 默认滚完整段)
    /// </summary>
    public class ScrollMove : MonoBehaviour
    {
        //滚完整段的距离
        public float Length = 1080f;
        //每秒滚动比例
        public float Speed = 0.2f;
        private float target = 1f;
        private float now;
        private Vector3 origin;

        void Awake()
        {
            // The start position is captured before any Update offsets it.
            origin = transform.localPosition;
        }

        public void Move(float moveLong)
        {
            target = Mathf.Min(Mathf.Max(moveLong, 0f), 1f);
        }

        void Update()
        {
            float step = Speed * Time.deltaTime;
            // The fraction steps toward target from either side without overshooting. For example,
            // Speed 0.2 takes 5 seconds to go from 0 to 1.
            now = now < target ? Mathf.Min(now + step, target) : Mathf.Max(now - step, target);
            transform.localPosition = origin - new Vector3(0, now * Length, 0);
        }
    }
}
