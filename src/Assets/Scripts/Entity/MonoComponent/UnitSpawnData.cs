/*
 * Holds the battle root and Transform references for the HP bar, pet button, units, bullets,
 * skills and walls. It also keeps a Uid that begins at 1 and a list of UnitIniData spawn entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class UnitSpawnData : MonoBehaviour
    {
        public Transform m_BattleTra;
        public Transform m_HPbar;
        public Transform m_PetBtn;
        public Transform[] m_Units;
        public Transform[] m_Bullets;
        public Transform[] m_Skills;
        public Transform[] m_Walls;

        public int Uid = 1;
        public List<UnitIniData> List_UnitSpawn = new List<UnitIniData>();
    }
}
