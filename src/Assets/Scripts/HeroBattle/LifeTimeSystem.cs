/*
 * Counts down the lifetime of every entity that has EntityLifeTimeData and removes expired ones.
 * Expired units (those with EntityBaseData) are marked Dead once. Their team attribute bonuses are
 * withdrawn, and a battle event describing the dead unit is sent. Objects are collected into a
 * list and destroyed after the loop with a 0.1-second delay.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class LifeTimeSystem : ComponentSystem
    {
        //试体组件
        private struct Entities
        {
            /// <summary>
            /// Filled by injection with the number of matching entities; all arrays are indexed
            /// from 0 to Length - 1.
            /// </summary>
            public readonly int Length;                         //数量
            //实体组件
            public GameObjectArray gameObjects;
            //生命周期组件
            public ComponentArray<EntityLifeTimeData> EntityLifeTime;
        }
        /// <summary>
        /// Injected before each update with every entity that has both a GameObject and
        /// EntityLifeTimeData.
        /// </summary>
        [Inject] private Entities entities;

        protected override void OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            // Destroy calls are deferred to after the loop so the injected arrays stay stable
            // while indexed.
            List<GameObject> lis_delect = new List<GameObject>();
            for (int i = 0; i < entities.Length; i++)
            {
                entities.EntityLifeTime[i].LifeTime -= deltaTime;   //生命周期减少
                // Because destruction is delayed, an expired entity can appear again on later
                // frames with its lifetime still at or below zero.
                if (entities.EntityLifeTime[i].LifeTime <= 0)       //本实体生命周期到，需要销毁
                {
                    EntityBaseData baseData = entities.gameObjects[i].GetComponent<EntityBaseData>();
                    if (baseData != null)
                    {
                        // This skip makes bonus removal and the event happen once per unit. It
                        // also covers units already killed by UnderFireSystem, which destroys them
                        // itself.
                        if (baseData.State == Enum_UnitBattle.Dead)//防止销毁连续跳帧,有些计算需要排除
                            continue;
                        // Dead is set before the bonus loop and the messages, so a repeat visit
                        // during the destroy delay hits the guard above.
                        baseData.State = Enum_UnitBattle.Dead;
                        //根据状态调整增益buff（当有時间过完会使用）
                        if (baseData.AddAttHero != null)
                        {
                            // A negative Carp maps to player 0; for example, -1 becomes 0.
                            int carp = Mathf.Max(baseData.Carp,0);
                            // Each bonus value is subtracted from the player's battle attributes,
                            // reversing what was added; every key must already exist in
                            // M_Dic_AttBatle.
                            foreach (var item in baseData.AddAttHero)
                                Game.C_TempData.Battle.List_Player[carp].M_Dic_AttBatle[item.Key] -= item.Value;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", carp));
                        }
                        EvenData evenData = new EvenData(10);
                        evenData._UnitId = baseData.UnitId;
                        evenData._Carp = baseData.Carp;
                        evenData._UnitType = baseData.Type;
                        evenData._UnitClass = baseData.Class;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven, new KeyValuesUpdate("BattleEven", evenData));
                    }
                    // Entities without EntityBaseData, such as spawned effects, are just destroyed
                    // with no event.
                    lis_delect.Add(entities.gameObjects[i]);
                }
            }
            foreach (var item in lis_delect)
                Object.Destroy(item, 0.1f);//移除实体
        }
    }
}
