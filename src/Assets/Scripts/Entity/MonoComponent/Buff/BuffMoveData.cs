/*
 * Holds a unit's movement buff state: speed change, a frozen flag and a flying flag, each with its
 * remaining time.
 */
using UnityEngine;

namespace WELRINOR
{
    public class BuffMoveData : MonoBehaviour
    {
        public bool IsMove;
        public float Delta_Speed;
        public float MoveLeftTime;
        public bool IsFrozen;
        public bool IsFly;
        public Enum_UnitBattle Delta_State;
        public float FrozenLeftTime;
        public float FlyLeftTime;
    }
}
