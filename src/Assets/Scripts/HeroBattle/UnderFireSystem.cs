/*
 * Turns entities whose Hp has dropped to zero or below into dead ones, once each. Counted units
 * are added to their side's dead list, and team attribute bonuses are withdrawn. Any linked
 * display is closed by message. Children flagged DeadUp are moved out so they survive. The dead
 * object is destroyed 0.1 seconds later, after the loop.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Entities;
namespace WELRINOR
{
    public class UnderFireSystem : ComponentSystem
    {
        //试体组件
        private struct Entities
        {
            public readonly int Length;                         //数量
            public GameObjectArray gameObjects;                 //实体组件
            public ComponentArray<EntityUnderFireData> EntityUnderFire;  //受击数据组件
            public ComponentArray<Transform> transform;
            public ComponentArray<EntityBaseData> baseData;
        }
        /// <summary>
        /// Injected before each update with every entity that has all four components; Length gives
        /// the count.
        /// </summary>
        [Inject] private Entities entities;                    //从场景中注入数据


        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            List<GameObject> lis_delect = new List<GameObject>();
            for (int i = 0; i < entities.Length; i++)
            {
                // The Dead check fires this block once per entity, since the object stays in the
                // query during the destroy delay.
                if (entities.EntityUnderFire[i].Hp <= 0 && entities.baseData[i].State != Enum_UnitBattle.Dead)//本组件实体转状态死亡
                {
                    // Only units of Type Unit with Undead equal to 0 are counted. Carp 1 goes to
                    // player 1's list, and any other Carp, including negative ones, goes to player
                    // 0.
                    entities.baseData[i].State = Enum_UnitBattle.Dead;
                    //统计死亡人数
                    if (entities.baseData[i].Type == Enum_UnitType.Unit && entities.baseData[i].Undead == 0)//死亡转有血的容器，则不计死亡
                    {
                        if (entities.baseData[i].Carp == 1)
                            Game.C_TempData.Battle.List_Player[1].M_List_Unit_Dead.Add(entities.baseData[i].CfgId);
                        else
                            Game.C_TempData.Battle.List_Player[0].M_List_Unit_Dead.Add(entities.baseData[i].CfgId);
                    }
                    //根据状态调整增益buff（无時间闪或者小兵会立即动作）
                    if (entities.baseData[i].AddAttHero != null)
                    {
                        // A negative Carp maps to player 0; each bonus value is then subtracted
                        // from that player's battle attributes, and the UI is notified.
                        int carp = Mathf.Max(entities.baseData[i].Carp,0);
                        foreach (var item in entities.baseData[i].AddAttHero)
                            Game.C_TempData.Battle.List_Player[carp].M_Dic_AttBatle[item.Key] -= item.Value;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", carp));
                    }
                    //关闭关联
                    if (entities.baseData[i].TreaId > 0)
                    {
                        // A positive TreaId marks a linked display; the message carries that id so
                        // the display can close.
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow, new KeyValuesUpdate("TreaClose", entities.baseData[i].TreaId));
                    }

                    //关联设置为根节点
                    for (int n = 0; n < entities.baseData[i].transform.childCount; n++)
                    {
                        // Moving a child out shifts the next child into index n, so n is
                        // decremented. For example, with children A (DeadUp) and B, A moves out, B
                        // becomes child 0, and n returns to 0.
                        GameObject T_Obj = entities.baseData[i].transform.GetChild(n).gameObject;
                        if (T_Obj.GetComponent<EntityBaseData>() != null && T_Obj.GetComponent<EntityBaseData>().DeadUp)
                        {
                            // Attached to the dead unit's parent, so the child escapes the unit's
                            // destruction.
                            T_Obj.transform.SetParent(entities.baseData[i].transform.parent);
                            n--;
                        }
                    }

                    lis_delect.Add(entities.gameObjects[i]);
                }
            }

            // A 0.1-second delay is used, as in LifeTimeSystem, so the object is not destroyed in
            // the same frame it was marked dead.
            foreach (var item in lis_delect)
                Object.Destroy(item, 0.1f);//移除实体
        }
    }
}
