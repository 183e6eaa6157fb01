/*
 * Holds a per-instance list of BattleCardIniData spawn entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class UesCardSpawnData : MonoBehaviour
    {
        public List<BattleCardIniData> List_UseCardSpawn = new List<BattleCardIniData>();
    }
}
