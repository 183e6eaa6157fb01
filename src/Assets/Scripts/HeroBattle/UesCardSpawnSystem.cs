/*
 * Each frame, casts every card queued in each List_UseCardSpawn by sending the same CastSkill
 * message that the AI sends.
 */
using System.Collections.Generic;
using Unity.Entities;

namespace WELRINOR
{
    /// <summary>
    /// 自动使用卡牌: 放入 List_UseCardSpawn 的卡被打出(卡牌 Trigger 为真, 不耗费灵水与手牌)
    /// </summary>
    public class UesCardSpawnSystem : ComponentSystem
    {
        private struct Components
        {
            public UesCardSpawnData uesCardSpawnData;
        }

        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (Components entity in GetEntities<Components>())
            {
                // The list is copied and cleared before sending. Cards queued while the messages
                // are handled wait for next frame instead of changing the list being iterated.
                List<BattleCardIniData> cards = new List<BattleCardIniData>(entity.uesCardSpawnData.List_UseCardSpawn);
                entity.uesCardSpawnData.List_UseCardSpawn.Clear();
                foreach (BattleCardIniData item in cards)
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("CastSkill", item));
            }
        }
    }
}
