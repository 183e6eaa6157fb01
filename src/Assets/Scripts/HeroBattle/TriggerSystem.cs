/*
 * Matches each frame's trigger events against every trigger entity and arms an entity once enough
 * events have matched. For each event holder, every alive trigger entity counts the events stored
 * under its TriggerType that pass Match. On reaching TriggerNumMax it calls Fire, which reloads
 * ammo or grants one shot and sets Attack. The event dictionary is cleared after all entities have
 * seen it, so events last one frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    /// <summary>
    /// 事件触发: 实体的触发事件(Trigger[0])符合蒙版达到 TriggerNumMax 次时装弹并进入攻击状态
    /// </summary>
    public class TriggerSystem : ComponentSystem
    {
        private struct Components
        {
            public EvenTriggerData EvenTrigger;
        }
        private struct TriggerComponents
        {
            public EntityTriggerData EntityTrigger;
            public EntityAttackData EntityAttack;
            public EntityBaseData EntityBase;
        }

        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (Components even in GetEntities<Components>())
            {
                foreach (TriggerComponents item in GetEntities<TriggerComponents>())
                {
                    EntityTriggerData trigger = item.EntityTrigger;
                    EntityAmmoData ammo = item.EntityBase.GetComponent<EntityAmmoData>();
                    // AmmoSystem only handles entities with EntityAmmoData, so ammo-less entities
                    // are reset here after their shot. This happens before matching, so the same
                    // frame can arm them again.
                    if (ammo == null && item.EntityAttack.FireAmmo)     //无弹药: 每次触发攻击一次
                    {
                        item.EntityAttack.FireAmmo = false;
                        item.EntityAttack.OwnAmmo = false;
                        item.EntityBase.State = Enum_UnitBattle.Normal;
                    }
                    List<EvenData> evens;
                    if (item.EntityBase.State == Enum_UnitBattle.Dead || !even.EvenTrigger.Dic_EvenTrigger.TryGetValue(trigger.TriggerType, out evens))
                        continue;
                    foreach (EvenData data in evens)
                    {
                        // A TriggerCont of -1 stops counting. The && short-circuit advances
                        // TriggerNum only on a match. For example, TriggerNumMax 3 fires on every
                        // third matching event.
                        if (trigger.TriggerCont >= 0 && Match(trigger, data) && ++trigger.TriggerNum >= trigger.TriggerNumMax)
                        {
                            trigger.TriggerNum = 0;
                            Fire(item, ammo, data);
                        }
                    }
                }
                even.EvenTrigger.Dic_EvenTrigger.Clear();
            }
        }

        private void Fire(TriggerComponents item, EntityAmmoData ammo, EvenData data)
        {
            EntityTriggerData trigger = item.EntityTrigger;
            // A positive TriggerCont counts the fires left, and reaching 0 turns it into -1. A
            // TriggerCont of 0 is never decremented, so it allows unlimited fires.
            if (trigger.TriggerCont > 0 && --trigger.TriggerCont == 0)
                trigger.TriggerCont = -1;                               //触发次数用完
            if (ammo == null)
            {
                item.EntityAttack.OwnAmmo = true;
            }
            else
            {
                // Carp -1 is clamped to 0, so both 0 and -1 read List_Player[0].
                BattlePlayer player = Game.C_TempData.Battle.List_Player[Mathf.Max(item.EntityBase.Carp, 0)];
                int num = ammo.NumRe;
                // NumRe -1 and -2 reload one more than the desk or hand count. The reload is
                // raised to at least NumNeed so one shot is always possible. For example, 4 hand
                // cards with NumRe -2 add 5.
                if (num == -1)
                    num = player.M_List_Cards_Desk.Count + 1;
                else if (num == -2)
                    num = player.M_List_Cards_Hand.Count + 1;
                ammo.Num += Mathf.Max(num, ammo.NumNeed);
                if (data._CardIniData != null)
                    ammo._CardIniData.Add(data._CardIniData);           //触发的卡牌/单位 供攻击使用
            }
            // Only Normal turns into Attack; an entity already attacking or dead keeps its state.
            if (item.EntityBase.State == Enum_UnitBattle.Normal)
                item.EntityBase.State = Enum_UnitBattle.Attack;
            if (trigger.TriggerTreaIcon != 0 && trigger.TriggerTreaShow)
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow, new KeyValuesUpdate((item.EntityBase.Carp * trigger.TriggerTreaIcon).ToString(), (ammo == null ? 0 : ammo.Num).ToString()));
            if (trigger.TriggerDialogue.Count > 0)
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Dialogue, new KeyValuesUpdate("ShowDialogue",
                    new int[] { item.EntityBase.Carp, trigger.TriggerDialogue[Random.Range(0, trigger.TriggerDialogue.Count)] }));
        }

        //蒙版: 阵营 类型 种类 配置ID 指定ID 排除ID (空表不限)
        private bool Match(EntityTriggerData trigger, EvenData data)
        {
            BattleCardIniData card = data._CardIniData;
            // Type and CfgId fall back to the event's card when the event leaves them unset
            // (Unknown or 0).
            int type = data._UnitType == Enum_UnitType.Unknown && card != null ? card.Type : (int)data._UnitType;
            int cfgId = data._CfgId == 0 && card != null ? card.CfgId : data._CfgId;
            // Every list must match at once. Id_Not uses plain Contains, so an empty Id_Not
            // excludes nothing.
            return In(trigger.Carp_List, data._Carp) && In(trigger.Type_List, type) && In(trigger.Class_List, data._UnitClass)
                && In(trigger.CfgId_List, cfgId) && In(trigger.Id_Need, data._UnitId) && !trigger.Id_Not.Contains(data._UnitId);
        }

        private bool In(List<int> list, int val)
        {
            return list.Count == 0 || list.Contains(val);
        }
    }
}
