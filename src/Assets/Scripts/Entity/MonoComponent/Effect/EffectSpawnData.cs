/*
 * Holds effect Transform arrays and a per-instance list of EffectIniData spawn entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EffectSpawnData : MonoBehaviour
    {
        public Transform[] m_Effect_Line;
        public Transform[] m_Effect_Hit;
        public List<EffectIniData> List_EffectSpawn = new List<EffectIniData>();
    }
}
