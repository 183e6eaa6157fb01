/*
 * Holds the jump speed of an entity.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntitJumpData : MonoBehaviour
    {
        public float Speed;
    }
}
