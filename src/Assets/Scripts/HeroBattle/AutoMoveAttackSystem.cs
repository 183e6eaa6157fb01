/*
 * Each unpaused frame, switches units between attacking and idling or walking, depending on
 * whether they currently hold targets. Units that are flying, frozen or dead are left untouched.
 * With no targets, an attacking unit returns to Move if it carries an EntityMoveData component,
 * otherwise to Normal with the Idle animation. With targets and AutoAttack set, the unit is forced
 * into Attack. CoolDown and MoveSystem act on the State written here.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class AutoMoveAttackSystem : ComponentSystem
    {
        /// <summary>
        /// 自动移动攻击系统
        /// </summary>
        struct Components
        {
            public EntityTargetData EntityTarget;
            public EntityBaseData EntityBase;
            public Transform Transform;
        }
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                // Fly and Frozen are ended by BuffSystem, and Dead is final, so this system must
                // not overwrite them.
                if (item.EntityBase.State != Enum_UnitBattle.Fly && item.EntityBase.State != Enum_UnitBattle.Frozen && item.EntityBase.State != Enum_UnitBattle.Dead)
                {
                    if (item.EntityTarget.Target_Dic.Count == 0)
                    {
                        // With NoTargetAttack set, losing all targets changes nothing here, so an
                        // attacking unit stays in Attack.
                        if (!item.EntityTarget.NoTargetAttack)
                        {
                            // Only the presence of the component matters, not its values; unity
                            // returns null for a missing component, which reads as false.
                            if (item.Transform.GetComponent<EntityMoveData>())//攻击中，看有没有移动，有则移动，无则停止
                            {
                                if (item.EntityBase.State == Enum_UnitBattle.Attack)
                                    item.EntityBase.State = Enum_UnitBattle.Move;
                            }
                            else
                            {
                                if (item.EntityBase.State == Enum_UnitBattle.Attack)
                                {
                                    item.EntityBase.State = Enum_UnitBattle.Normal;
                                    item.EntityBase.AnimState = Enum_UnitAnim.Idle;
                                }
                            }
                        }
                    }
                    else//编队攻击
                    {
                        // Without AutoAttack, having targets does not change the unit's state
                        // here.
                        if (item.EntityTarget.AutoAttack)
                        {
                            item.EntityBase.State = Enum_UnitBattle.Attack;
                            // Only a Move animation is swapped to Idle; CoolDown then takes over
                            // the animation while the unit is in Attack.
                            if (item.EntityBase.AnimState == Enum_UnitAnim.Move)//攻击停止移动动作
                                item.EntityBase.AnimState = Enum_UnitAnim.Idle;
                        }
                    }
                }
            }
        }
    }
}
