/*
 * Runs the attack cooldown and the attack animation for units in the Attack state. Outside Attack,
 * the cooldown is reset to zero. Inside Attack, CoolDownVal rises by RecoverVal per second until
 * it reaches CoolDownMax. At that point OwnEnergy is set to signal that an attack may fire. A set
 * FireEnergy flag consumes the shot and restarts the cycle.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class CoolDown : ComponentSystem
    {
        struct Components
        {
            public EntityAttackData EntityAttack;
            public EntityCoolDownData EntityCoolDown;
            public EntityBaseData EntityBase;
        }
        protected override void OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                // Leaving Attack wipes progress, so the next attack always waits the full
                // cooldown.
                if (item.EntityBase.State != Enum_UnitBattle.Attack)
                {
                    item.EntityCoolDown.CoolDownVal = 0;
                }
                else
                {
                    if (item.EntityCoolDown.CoolDownVal < item.EntityCoolDown.CoolDownMax)
                    {
                        // The Attack animation plays during the last 20% of the charge; with a
                        // maximum of 2, that is from 1.6 onward.
                        if (item.EntityCoolDown.CoolDownVal >= item.EntityCoolDown.CoolDownMax * 0.8f)
                            item.EntityBase.AnimState = Enum_UnitAnim.Attack;
                        else
                            item.EntityBase.AnimState = Enum_UnitAnim.Idle;
                        // A single frame can push the value past the maximum; the next frame sees
                        // it at or above the maximum and grants OwnEnergy.
                        item.EntityCoolDown.CoolDownVal += item.EntityCoolDown.RecoverVal * deltaTime;
                        item.EntityAttack.OwnEnergy = false;
                    }
                    else
                    {
                        item.EntityAttack.OwnEnergy = true;
                    }

                    // This is checked after the OwnEnergy update, so a shot fired in the same
                    // frame clears the flag that was just set.
                    if (item.EntityAttack.FireEnergy)
                    {
                        item.EntityCoolDown.CoolDownVal = 0;
                        item.EntityAttack.OwnEnergy = false;
                        item.EntityAttack.FireEnergy = false;
                    }
                }



            }

        }
    }
}
