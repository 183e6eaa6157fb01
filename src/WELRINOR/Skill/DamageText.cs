/*
 * Bundles a world position, an amount, a crit flag and a type code for one piece of floating
 * battle text.
 */
using UnityEngine;

namespace WELRINOR
{
    public struct DamageText
    {
        /// <summary>
        /// 伤害数值
        /// </summary>
        public int DamageVal;
        /// <summary>
        /// 世界位置
        /// </summary>
        public Vector3 Pos;

        public bool Crt;

        /// <summary>
        /// Its meaning depends on the message: for Damage it picks a colour, and for AttText it is
        /// a localization text ID.
        /// </summary>
        public int Type;

        /// <summary>
        /// 伤害数值
        /// </summary>
        public DamageText(Vector3 pos, int damageVal,int type=0,bool crt=false)
        {
            Pos = pos;
            DamageVal = damageVal;
            Type = type;
            Crt = crt;
        }
    }
}
