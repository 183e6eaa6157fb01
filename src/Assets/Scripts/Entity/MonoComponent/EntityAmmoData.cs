/*
 * Holds per-entity ammo counts, a camera shake value, a flag for destroying itself automatically,
 * and the cards the shot carries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityAmmoData : MonoBehaviour
    {
        public int Num;
        public int NumRe;
        public int NumNeed;
        public int ShakeCamera;
        public bool AutoDestroy = true;
        public List<BattleCardIniData> _CardIniData = new List<BattleCardIniData>();
        /// <summary>
        /// 0 无触发
        /// 1 全局
        /// 2 环绕 
        /// 3 随机
        /// </summary>
        public int TreaClose;
    }
}
