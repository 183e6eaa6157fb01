/*
 * Holds a per-instance queue of move target positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityMoveOrderData : MonoBehaviour
    {
        public Queue<Vector3> MoveTarget = new Queue<Vector3>();
    }
}
