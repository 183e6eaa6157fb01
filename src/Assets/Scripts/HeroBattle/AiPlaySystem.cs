/*
 * Plays the monster side's cards. Each time AiPlayCard is set, the system either sends the pet
 * command or picks the dearest hand card it can afford, computes a drop point and sends CastSkill.
 * List_Player[0] is the AI and List_Player[1] its opponent. CardPos reads live unit entities
 * through the Components query to find a side's front-most unit.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    /// <summary>
    /// 怪物方AI: 每秒(AiPlayCard)先使用宠物(AiPlayPet), 否则打出灵水足够(费用+AIWait)的最贵手牌,
    /// 落点: AIHero 敌方英雄, AICarp 1 敌方(没有时敌方英雄)/2 本方最靠前的单位, 否则本方半场
    /// </summary>
    public class AiPlaySystem : ComponentSystem
    {
        private struct Components
        {
            public EntityBaseData EntityBase;
            public Transform transform;
        }

        protected override void OnUpdate()
        {
            if (Game.C_TempData == null)
                return;
            Battle battle = Game.C_TempData.Battle;
            if (battle.Pause || battle.GameEnd || !battle.AiPlayCard || battle.List_Player.Count < 2)
                return;
            // The flag is cleared before any choice is made. A turn with no affordable card is
            // therefore skipped, not retried next frame.
            battle.AiPlayCard = false;
            BattlePlayer ai = battle.List_Player[0];
            // Using the pet takes the whole turn, so no card is played alongside it.
            if (battle.AiPlayPet && ai.M_Pet != 0)
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("UesPetCard", -1));
                return;
            }
            BattleCardIniData card = null;
            int best = -1;
            foreach (BattleCardIniData item in ai.M_List_Cards_Hand)
            {
                Cfg_Card cfg = Game.C_CfgData.DataCfg_Card[item.CfgId];
                int[] cost = Tools.CardCost(0, cfg, item.Bless, item.Frist, item.AddCost);
                // The cost is the sum of the two parts from Tools.CardCost, floored at 0. For
                // example, parts 3 and -5 give 0.
                int allCost = Mathf.Max(cost[0] + cost[1], 0);
                // AIWait is mana that must remain spare: cost 3 with AIWait 2 needs 5 mana. The
                // strict > keeps the first card among equal costs.
                if (allCost + cfg.AIWait <= ai.M_Mana && allCost > best)
                {
                    best = allCost;
                    card = item;
                }
            }
            if (card == null)
                return;
            card.pos = CardPos(Game.C_CfgData.DataCfg_Card[card.CfgId], battle.List_Player[1]);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("CastSkill", card));
        }

        private Vector3 CardPos(Cfg_Card cfg, BattlePlayer enemy)
        {
            // This is the fallback drop point (x 3, random z in 0..5). It is used when AIHero is
            // unset or the hero data is null, and AICarp is 0.
            Vector3 pos = new Vector3(3, 0, Random.Range(0f, 5f));
            if (cfg.AIHero != 0 && enemy.M_HeroUnderFireData != null)
            {
                pos = enemy.M_HeroUnderFireData.transform.position;
            }
            else if (cfg.AICarp != 0)
            {
                // AICarp 1 searches units with Carp 1; any other nonzero value searches Carp -1.
                // Multiplying x by carp makes the kept unit the one with the largest x for side 1
                // and the smallest x for side -1.
                int carp = cfg.AICarp == 1 ? 1 : -1;
                float front = float.MinValue;
                if (carp == 1 && enemy.M_HeroUnderFireData != null)
                {
                    pos = enemy.M_HeroUnderFireData.transform.position;     //敌方没有单位时落在敌方英雄
                }
                foreach (Components item in GetEntities<Components>())
                {
                    if (item.EntityBase.Carp == carp && item.EntityBase.Type == Enum_UnitType.Unit &&
                        item.EntityBase.State != Enum_UnitBattle.Dead && item.transform.position.x * carp > front)
                    {
                        front = item.transform.position.x * carp;
                        pos = item.transform.position;
                    }
                }
            }
            // Cases 2 to 4 only raise x to a lower bound, and case 1 forces it to 0. Other values
            // leave x unchanged.
            switch (cfg.PlaneMove_X)        //与玩家 DragableCard 的放置区对称
            {
                case 1: pos.x = 0; break;
                case 2: pos.x = Mathf.Max(3, pos.x); break;
                case 3: pos.x = Mathf.Max(0, pos.x); break;
                case 4: pos.x = Mathf.Max(-3, pos.x); break;
            }
            pos.y = 0;
            // PlaneMove_Z -1 pins z to 2.5; otherwise z is clamped to 0..5.
            pos.z = cfg.PlaneMove_Z == -1 ? 2.5f : Mathf.Min(Mathf.Max(pos.z, 0), 5);
            return pos;
        }
    }
}
