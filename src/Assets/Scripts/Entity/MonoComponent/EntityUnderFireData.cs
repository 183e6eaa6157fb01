using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// Every stat here is an int, so fractional values are truncated when stored.
    /// </summary>
    public class EntityUnderFireData : MonoBehaviour
    {
        /// <summary>
        /// 最大血量
        /// </summary>
        public int HpMax;
        /// <summary>
        /// 当前血量
        /// </summary>
        public int Hp;
        /// <summary>
        /// 复活次数
        /// </summary>
        public int Redeem;
        /// <summary>
        /// 生命吸取
        /// </summary>
        public int Divine;
        /// <summary>
        /// 护盾
        /// </summary>
        public int Shield;
        /// <summary>
        /// 是否反击
        /// </summary>
        public int Back;

        /// <summary>
        /// 血量组件
        /// </summary>
        public HpBarItem HPBar;

    }
}
