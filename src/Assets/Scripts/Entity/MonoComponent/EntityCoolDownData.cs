/*
 * Holds recover, current cooldown and maximum cooldown values.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntityCoolDownData : MonoBehaviour
    {
        public float RecoverVal;
        public float CoolDownVal;
        public float CoolDownMax;
    }
}
