/*
 * Holds a battle entity's identity and bonuses: unit and config ids, side, type, class and size.
 * It also links to a parent's UnderFire and base data and keeps the added attack, HP, steal, time,
 * crit and troop values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityBaseData : MonoBehaviour
    {
        /// <summary>
        /// New entities start in the Enter animation state.
        /// </summary>
        public Enum_UnitAnim AnimState = Enum_UnitAnim.Enter;

        public int UnitId;
        public int CfgId;
        public int Carp;
        public Enum_UnitType Type;
        public int Class;
        public int Size;
        public EntityUnderFireData PantUnderFire;
        public EntityBaseData PantBaseData;

        public int Undead;
        public int TreaId;
        public bool DeadUp;
        public Enum_UnitBattle State;

        public int AddAttack;
        public int AddHpMax;
        public int AddSteal;
        public int AddTime;
        public int AddCrit;
        public int AddUnitSub;
        /// <summary>
        /// Unlike Add_Effect_Rand, AddAttHero has no initializer and is null until assigned.
        /// </summary>
        public Dictionary<Enum_HeroBattleAtt, int> AddAttHero;
        
        public Dictionary<int, int> Add_Effect_Rand = new Dictionary<int, int>();

    }
}
