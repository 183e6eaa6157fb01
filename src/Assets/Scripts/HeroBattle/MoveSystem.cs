/*
 * Moves units each unpaused frame according to their state. In Fly, the unit follows a vertical
 * arc with gravity of 10 per second squared. It also drifts backward at 3 per second until it
 * reaches its side's x boundary. In Normal, the unit walks forward at Speed unless a short raycast
 * ahead hits something. RayCollider casts one, three or five rays depending on Size.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class MoveSystem : ComponentSystem
    {
        struct Components
        {
            public EntityBaseData entityBase;
            public EntityMoveData entityMove;
            public Transform transform;
        }
        protected override void OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                // The Fly and Normal blocks are independent, and a flying unit never enters the
                // Normal block.
                if (item.entityBase.State == Enum_UnitBattle.Fly)
                {
                    // A unit below ground is snapped to y = 0. In that frame it skips the vertical
                    // step, and FlySpeed is not reduced.
                    if (item.transform.localPosition.y < 0)//解决落地问题
                        item.transform.localPosition = new Vector3(item.transform.localPosition.x, 0,
                            item.transform.localPosition.z);
                    else
                    {
                        item.transform.Translate(0, item.entityMove.FlySpeed * deltaTime, 0);
                        // Gravity is 10 per second squared; a FlySpeed of 5 peaks after 0.5
                        // seconds.
                        item.entityMove.FlySpeed -= 10f * deltaTime;
                    }

                    //到达边界后不再后退
                    if (item.entityBase.Carp == 1)
                    {
                        // Side 1 stops drifting at x ≤ 6, and every other side stops at x ≥ 20;
                        // continue only skips the rest of this unit's frame.
                        if (item.transform.localPosition.x <= 6)
                            continue;
                    }
                    else
                    {
                        if (item.transform.localPosition.x >= 20)
                            continue;
                    }

                    // The step is in local space, so it moves backward relative to where the unit
                    // faces.
                    item.transform.Translate(0, 0, -3f * deltaTime);
                }

                if (item.entityBase.State == Enum_UnitBattle.Normal)
                {
                    // Set before the collision check, so a blocked unit shows Idle.
                    item.entityBase.AnimState = Enum_UnitAnim.Idle;
                    // Sizes outside 1–4 skip the collision check and always walk.
                    switch (item.entityBase.Size)
                    {
                        case 1:
                            if (RayCollider(item))
                                continue;
                            break;
                        case 2:
                            if (RayCollider(item))
                                continue;
                            break;
                        case 3:
                            if (RayCollider(item, 1))
                                continue;
                            break;
                        case 4:
                            if (RayCollider(item, 2))
                                continue;
                            break;
                    }

                    // Forward along local Z at Speed units per second.
                    item.transform.Translate(0, 0, item.entityMove.Speed * deltaTime);
                    item.entityBase.AnimState = Enum_UnitAnim.Move;
                }
            }
        }

        /// <summary>
        /// 根据Size 检查前方（0单元格1单元格2单元格）
        /// </summary>
        private bool RayCollider(Components item, int Range = 0)
        {
            bool isRay = false;

            Vector3 dir = item.transform.TransformDirection(Vector3.forward);//将前方方向从局部空间转换到世界空间
            // Range 0 casts a single center ray; Range 1 casts rays at offsets -0.5, 0 and 0.5;
            // Range 2 covers -1 to 1 in steps of 0.5.
            for (int i = -Range; i <= Range; i++)
            {
                // Each ray starts 0.5 up, is offset along world Z and is only 0.25 long, so only
                // an object almost touching the unit blocks it.
                if (Physics.Raycast(item.transform.position + new Vector3(0, 0.5f, i * 0.5f), dir, 0.25f))
                    return true;
            }

            return isRay;
        }
    }
}
