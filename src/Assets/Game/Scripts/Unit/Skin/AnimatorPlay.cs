/*
 * Mirrors a unit's EntityBaseData animation state onto Animator bool parameters, switching only
 * when that state changes. It stops the animator while the battle is paused or the unit is frozen.
 * Each switch clears the previous bool before setting the new one, so only the latest bool set
 * here stays true.
 */
using UnityEngine;
namespace WELRINOR
{
    /// <summary>
    /// 播放模型动画
    /// </summary>
    public class AnimatorPlay : MonoBehaviour
    {
        public Animator anim;      
        public SkinnedMeshRenderer SkinnedMesh;
        private string lastAnim;
        private string nextAnim;
        //动画状态
        private EntityBaseData basedata;
        private Enum_UnitAnim LastState;
        /// <summary>
        /// 初始化
        /// </summary>
        void Start()
        {
            // Assumes the Idle bool is the one already on, because ChangeAnim turns lastAnim off
            // first.
            lastAnim = ConstPro.Anim_Idle;
            basedata = GetComponent<EntityBaseData>();
        }
        void Update()
        {
            if (Game.C_TempData.Battle!=null&& basedata != null)
            {
                if (Game.C_TempData.Battle.Pause==true || basedata.State == Enum_UnitBattle.Frozen)
                {
                    // Speed 0 holds the current pose, and setting it back to 1 resumes from the
                    // same frame.
                    anim.speed = 0;
                }
                else
                {
                    anim.speed = 1;
                }
                // LastState starts at the enum default, so a first AnimState equal to that default
                // triggers no switch.
                if (LastState != basedata.AnimState)
                {
                    switch (basedata.AnimState)
                    {
                        case Enum_UnitAnim.Move:
                            ChangeAnim(ConstPro.Anim_Move);
                            break;
                        case Enum_UnitAnim.Attack:
                            ChangeAnim(ConstPro.Anim_Attack);
                            break;
                        case Enum_UnitAnim.Idle:
                            ChangeAnim(ConstPro.Anim_Idle);
                            break;
                        case Enum_UnitAnim.Enter:
                            ChangeAnim(ConstPro.Anim_Enter);
                            break;
                    }
                    LastState = basedata.AnimState;
                }
            }
        }
        public void ChangeAnim(string nextAnim)
        {
            anim.SetBool(lastAnim,false);
            lastAnim = nextAnim;
            anim.SetBool(nextAnim, true);
        }
    }
}
