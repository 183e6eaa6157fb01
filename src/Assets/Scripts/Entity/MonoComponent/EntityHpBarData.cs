/*
 * Holds a single float value for an HP bar.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntityHpBarData : MonoBehaviour
    {
        public float Val;
    }
}
