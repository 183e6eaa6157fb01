/*
 * Each frame, unless the battle is paused or absent, rebuilds every unit's target dictionary from
 * the colliders inside a box around it. It runs before AttackSystem, so that system sees this
 * frame's targets. Hits are kept only if they are not dead and pass the camp, type, required-ID
 * and excluded-ID filters in EntityTargetData.
 */
using Unity.Entities;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 偵測多個目標
    /// </summary>
    [UpdateBefore(typeof(AttackSystem))]
    public class ATargetSystem : ComponentSystem
    {
        struct Components
        {
            public EntityTargetData EntityTarget;
            public EntityBaseData EntityBase;
            public Transform transform;
        }
        #region --- MAIN ---
        protected override void OnUpdate()
        {
            // While paused or without battle data, nothing is cleared, so each Target_Dic keeps
            // whatever the last unpaused frame left in it.
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause == true)
            {
                return;
            }
            foreach (Components item in GetEntities<Components>())
            {
                // Clearing first means the dictionary holds only units found this frame; stale
                // targets from earlier frames never survive.
                item.EntityTarget.Target_Dic.Clear();
                RayColliderAreaAdd(item);
            }
        }
        #endregion        

        #region --- SUB ---

        private void RayColliderAreaAdd(Components item)
        {
            Collider[] targets;
            // OverlapBox takes half extents, so the box spans 2*RangeX by 2 by 2*RangeZ, centred
            // on the unit.
            Vector3 area = new Vector3(item.EntityTarget.RangeX, 1, item.EntityTarget.RangeZ);
            if (item.EntityTarget.AutoRotation == true)
            {
                // The box's yaw is the unit's yaw minus Carp*90 degrees; for example Carp 1 facing
                // 90 degrees gives a box at yaw 0.
                Vector3 rotate = (item.transform.eulerAngles) - (new Vector3(0, item.EntityBase.Carp * 90));
                targets = Physics.OverlapBox(item.transform.position, area, Quaternion.Euler(rotate));
            }
            else
            {
                // Without AutoRotation the box stays aligned to the world axes whatever way the
                // unit faces.
                targets = Physics.OverlapBox(item.transform.position, area);
            }

            foreach (var target in targets)
            {
                EntityBaseData targetData = target.GetComponent<EntityBaseData>();
                // Filters apply in order: alive, camp listed, type listed, then an empty Id_Need
                // accepts any ID, and Repeat set to true skips the Id_Not exclusion.
                if (targetData.State != Enum_UnitBattle.Dead)
                {
                    //陣營
                    if (item.EntityTarget.Carp_List.Contains(targetData.Carp))
                    {
                        //類型
                        if (item.EntityTarget.Type_List.Contains((int)targetData.Type))
                        {
                            //需求ID
                            if (item.EntityTarget.Id_Need.Count <= 0 ||
                                item.EntityTarget.Id_Need.Contains(targetData.UnitId))
                            {
                                //排除ID
                                if (item.EntityTarget.Repeat == true ||
                                    item.EntityTarget.Id_Not.Contains(targetData.UnitId) == false)
                                {
                                    // Keyed by UnitId; the stored position is the target's local
                                    // position.
                                    item.EntityTarget.Target_Dic.Add(targetData.UnitId, new BattleTargetData(targetData.UnitId, targetData.Carp, target.transform.localPosition));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

}
