/*
 * Holds ground speed and flying speed.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntityMoveData : MonoBehaviour
    {
        public float Speed;
        public float FlySpeed;
    }
}
