/*
 * Keeps each attacking entity's ammo in step with its shots while the battle runs. A shot flagged
 * by FireAmmo subtracts NumNeed, may shake the camera and refreshes the TreaShow counter. When an
 * alive entity that had ammo drops below NumNeed, it either expires through a zero lifetime
 * (AutoDestroy) or, if it has a trigger, returns to Normal. OwnAmmo stores the result for next
 * frame and for TriggerSystem.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    /// <summary>
    /// 弹药: 每次攻击消耗 NumNeed, 弹药不足停火; 自动销毁的实体交给生命周期系统移除, 触发实体回到等待
    /// </summary>
    public class AmmoSystem : ComponentSystem
    {
        private struct Components
        {
            public EntityAmmoData EntityAmmo;
            public EntityAttackData EntityAttack;
            public EntityBaseData EntityBase;
        }

        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (Components item in GetEntities<Components>())
            {
                EntityAmmoData ammo = item.EntityAmmo;
                EntityTriggerData trigger = item.EntityBase.GetComponent<EntityTriggerData>();
                if (item.EntityAttack.FireAmmo)
                {
                    item.EntityAttack.FireAmmo = false;
                    ammo.Num -= ammo.NumNeed;
                    if (ammo.ShakeCamera > 0)
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeCamera", ammo.ShakeCamera));
                    // The key is Carp times TriggerTreaIcon, so the two sides' icons get keys of
                    // opposite sign. The count shown never goes below 0.
                    if (trigger != null && trigger.TriggerTreaIcon != 0 && trigger.TriggerTreaShow)
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow, new KeyValuesUpdate((item.EntityBase.Carp * trigger.TriggerTreaIcon).ToString(), Mathf.Max(ammo.Num, 0).ToString()));
                }
                bool own = ammo.Num >= ammo.NumNeed;
                // This branch acts only when OwnAmmo was true last frame, so it runs once per
                // emptying rather than every frame.
                if (item.EntityAttack.OwnAmmo && !own && item.EntityBase.State != Enum_UnitBattle.Dead)
                {
                    if (ammo.AutoDestroy)
                    {
                        if (ammo.TreaClose != 0)
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow, new KeyValuesUpdate("TreaClose", ammo.TreaClose));
                        EntityLifeTimeData life = item.EntityBase.GetComponent<EntityLifeTimeData>();
                        if (life == null)
                            life = item.EntityBase.gameObject.AddComponent<EntityLifeTimeData>();
                        // A zero lifetime hands removal to the lifetime system. The component is
                        // added first if the entity lacks it.
                        life.LifeTime = 0;
                    }
                    else if (trigger != null)
                    {
                        item.EntityBase.State = Enum_UnitBattle.Normal;
                    }
                }
                item.EntityAttack.OwnAmmo = own;
            }
        }
    }
}
