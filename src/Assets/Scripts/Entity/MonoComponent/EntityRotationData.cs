/*
 * Holds the rotation speed of an entity.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntityRotationData : MonoBehaviour
    {
        public float Speed;
    }
}
