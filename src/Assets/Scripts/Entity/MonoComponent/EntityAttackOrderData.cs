/*
 * Holds a per-instance queue of attack target positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityAttackOrderData : MonoBehaviour
    {
        public Queue<Vector3> AttackTarget = new Queue<Vector3>();
    }
}
