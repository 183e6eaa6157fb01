/*
 * Holds an entity's lifetime as a float.
 */
using UnityEngine;

namespace WELRINOR
{
    public class EntityLifeTimeData : MonoBehaviour
    {
        public float LifeTime;
    }
}
