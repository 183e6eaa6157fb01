/*
 * Holds one attacker's settings: ammo and energy flags, attack type, effect, hit sound and three
 * attack values. It also holds the current target, the attack range, damage, crit and life steal,
 * and a per-instance Effect_Rand map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityAttackData : MonoBehaviour
    {
        public bool OwnAmmo = true;

        public bool OwnEnergy;
        public bool FireEnergy;
        public bool FireAmmo;

        public int AttackType;
        public int AttackEffect;
        public int AudioHit;
        public int Attack_Val_1;
        public int Attack_Val_2;
        public int Attack_Val_3;

        public BattleTargetData TargetNow;
        public float RangeX;
        public float RangeZ;

        public int Damage;
        public float Crit;
        public float LifeSteal;

        public Dictionary<int, int> Effect_Rand = new Dictionary<int, int>();
    }
}
