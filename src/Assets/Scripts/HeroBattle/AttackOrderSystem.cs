/*
 * Walks each unit through a queue of attack points. When a unit reaches the point at the front of
 * its queue, that point is removed and the unit's battle state becomes Attack.
 */
using Unity.Entities;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 控制角色移動到目標指定/特殊指令
    /// </summary>
    public class AttackOrderSystem : ComponentSystem
    {
        struct Components
        {
            public EntityBaseData EntityBase;
            public EntityAttackOrderData entityAttackOrder;
            public Transform transform;
        }

        #region --- MAIN ---
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause == true)
            {
                return;
            }
            foreach (Components item in GetEntities<Components>())
            {
                // Units with an empty queue are skipped.
                if (item.entityAttackOrder.AttackTarget.Count == 0)
                {
                    continue;
                }
                // Arrival means being within 0.3 of the front point, for example 0.2 away. A local
                // height below -0.1 also counts, whatever the distance.
                if ((item.transform.localPosition - item.entityAttackOrder.AttackTarget.Peek()).magnitude < 0.3f || item.transform.localPosition.y < -0.1f)
                {
                    item.entityAttackOrder.AttackTarget.Dequeue();
                    // Only the front point is checked, so at most one point leaves the queue per
                    // unit each frame.
                    item.EntityBase.State = Enum_UnitBattle.Attack;
                }
            }
        }
        #endregion        
    }

}
