/*
 * Pops waypoints for idle units that have reached them; it does not move anything itself. For a
 * unit in the Normal state with queued targets, once its local position is within 0.1 of the front
 * waypoint, that waypoint is dequeued and the unit is set to Idle. Waypoints are compared in local
 * (parent) space.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class MoveOrderSystem : ComponentSystem
    {
        struct Components
        {
            public EntityBaseData entityBase;
            public EntityMoveOrderData entityMoveOrder;
            public Transform transform;
        }
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                // For example, a unit 0.05 from the front waypoint has it removed this frame, and
                // the next waypoint becomes the front.
                if (item.entityBase.State == Enum_UnitBattle.Normal && item.entityMoveOrder.MoveTarget.Count != 0)
                {
                    //接近目标点时开始走下一个点
                    if ((item.transform.localPosition - item.entityMoveOrder.MoveTarget.Peek()).magnitude < 0.1f)
                    {
                        item.entityMoveOrder.MoveTarget.Dequeue();
                        if (item.entityBase.State == Enum_UnitBattle.Normal)
                        {
                            // Resets the animation to Idle on arrival; MoveSystem switches it back
                            // to Move if the unit keeps walking.
                            item.entityBase.AnimState = Enum_UnitAnim.Idle;
                            item.entityBase.State = Enum_UnitBattle.Normal;
                        }
                    }
                }

            }
        }
    }
}
