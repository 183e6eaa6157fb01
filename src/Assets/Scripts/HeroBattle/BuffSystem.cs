/*
 * Counts down three timed buff effects on living units: a speed change, a freeze and a fly
 * (knock-up). Each effect is active while its flag is set, and its timer drops by the frame time
 * until it reaches zero or below. On the frame after that, the effect is reversed: the speed delta
 * is subtracted, or the state is restored from Delta_State and the tint reset to white. For fly,
 * the height is also returned to zero. Whatever applies a buff must set the flag, the time and the
 * matching delta, since this system only undoes them.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    //角色buff相关系统
    public class BuffSystem : ComponentSystem
    {
        struct Components
        {
            //单位基础数据
            public EntityBaseData BaseData;
            //移动数据
            public BuffMoveData BuffMove;
            //移动数据
            public EntityMoveData EntityMove;

            public Transform transform;
        }

        protected override void OnUpdate()
        {
            // Read before the pause check; nothing uses it while paused.
            float deltaTime = Time.deltaTime;
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                // Dead units keep their buffs frozen: no timer runs and nothing is restored.
                if (item.BaseData.State != Enum_UnitBattle.Dead)
                {
                    //移速变化
                    if (item.BuffMove.IsMove)//如果正在处于移动变化效果中
                    {
                        // Expiry costs one extra frame: with 0.05 left and a frame of 0.1, the
                        // timer goes to -0.05 now and the restore runs on the next frame.
                        if (item.BuffMove.MoveLeftTime > 0f)//剩余时间大于0
                        {
                            item.BuffMove.MoveLeftTime -= deltaTime;//减时间
                        }
                        else
                        {
                            // Delta_Speed must equal the amount added when the buff was applied;
                            // for example, base 2 plus a buff of 1 gives 3, and subtracting 1
                            // gives back 2.
                            item.EntityMove.Speed -= item.BuffMove.Delta_Speed;//恢复原移速
                            item.BuffMove.IsMove = false;
                        }
                    }
                    //冰冻
                    if (item.BuffMove.IsFrozen)//如果正在处于冰冻效果中
                    {
                        if (item.BuffMove.FrozenLeftTime > 0f)//剩余时间大于0
                        {
                            item.BuffMove.FrozenLeftTime -= deltaTime;//减时间
                        }
                        else
                        {
                            // Delta_State holds the state to return to; freeze and fly share this
                            // single field.
                            item.BaseData.State = item.BuffMove.Delta_State;
                            item.BuffMove.IsFrozen = false;
                            //返回单位颜色
                            AnimatorPlay animator = item.transform.GetComponent<AnimatorPlay>();
                            // Units without an AnimatorPlay or skinned mesh simply keep their
                            // current tint.
                            if (animator != null && animator.SkinnedMesh != null)
                                animator.SkinnedMesh.material.SetColor("_MainColor", Color.white);
                        }
                    }
                    if (item.BuffMove.IsFly)
                    {
                        if (item.BuffMove.FlyLeftTime > 0f)
                            item.BuffMove.FlyLeftTime -= deltaTime;
                        else
                        {
                            // Landing restores the saved state, puts y back to 0 (local ground
                            // level, which MoveSystem also clamps to) and clears the tint.
                            item.BaseData.State = item.BuffMove.Delta_State;
                            item.BuffMove.IsFly = false;
                            //角色坐标归位
                            item.transform.localPosition = new Vector3(item.transform.localPosition.x, 0f, item.transform.localPosition.z);
                            //返回单位颜色
                            AnimatorPlay animator = item.transform.GetComponent<AnimatorPlay>();
                            if (animator != null && animator.SkinnedMesh != null)
                                animator.SkinnedMesh.material.SetColor("_MainColor", Color.white);
                        }
                    }
                }
            }
        }
    }
}
