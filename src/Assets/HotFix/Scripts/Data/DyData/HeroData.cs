/*
 * Creates, restores and saves the per-run hero state (HeroSaveData) under "SaveHero" and keeps the
 * shared random seed matched to it. IniPalyerHeroData restores a saved run, or else builds a new
 * run from the hero config plus the bonuses of every unlocked talent. For a new run it then sets
 * the seed, fills zeroed attribute tables, draws the boss reward pools and the six bless cards,
 * and saves. All random draws come after the seed is set, so one seed always gives the same pools
 * and cards. The helpers write through Game.C_PlayerData.Hero and not through this instance, so
 * they only reach the new data when this instance is that one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    public class HeroData
    {
        /// <summary>
        /// 当前英雄角色阶段存档数据
        /// </summary>
        public HeroSaveData heroSaveData;

        //删除存档数据
        public void DeleteHeroData()
        {
            //删除存档
            Tools.DestroyPersistentData("SaveHero");
        }
        //进入战斗用数据保存自动保存
        public void SaveHeroSaveData(bool SaveSeed = true)
        {
            Debug.Log("SaveHeroData");
            // When SaveSeed is true, the live generator seed is stored so that a reload resumes at
            // the same point. When it is false, both the stored seed and the live generator go
            // back to the run's initial seed.
            if (SaveSeed)
            {
                //正常保存
                heroSaveData.m_NowSeed = Game.C_RandSeed.Seed;
            }
            else
            {
                //中途失败清除存档，阶段结束时保存
                heroSaveData.m_NowSeed = heroSaveData.m_IniSeed;
                Game.C_RandSeed.Seed = heroSaveData.m_IniSeed;
            }
            Tools.SavePersistentData<HeroSaveData>("SaveHero", heroSaveData);
        }

        /// <summary>
        /// 开局新建时的初始化
        /// </summary>
        public void IniPalyerHeroData(int heroId = 0, ulong seedShow = 0, int GameHeroLeve = 0, int petId = 0, int deckId = 0)
        {
            //加载存档
            if (Tools.ExistPersistentData("SaveHero"))
            {
                heroSaveData = JsonConvert.DeserializeObject<HeroSaveData>(Tools.LoadPersistentData("SaveHero"));
                // Restoring m_NowSeed makes random draws after a reload go on from where the save
                // left them.
                Game.C_RandSeed.Seed = heroSaveData.m_NowSeed;
                return;
            }

            heroSaveData = new HeroSaveData();

            Cfg_Hero CH = Game.C_CfgData.DataCfg_Hero[heroId];
            //固定初始条件
            int TalentToHp = 0;
            int TalentToGold = 0;
            // HP and gold bonuses are summed over every account-wide unlocked talent, so PlayData
            // must be loaded first. Example: talents giving 5 and 10 HP on a hero with WallHp 50
            // start the run at 65 HP and 65 max HP.
            foreach (int talentId in Game.C_PlayerData.Play.playSaveData.UnLockTalent)
            {
                TalentToHp += Game.C_CfgData.DataCfg_Talent[talentId].IniHp;
                TalentToGold += Game.C_CfgData.DataCfg_Talent[talentId].IniGold;
            }
            heroSaveData.m_HeroId = heroId;
            heroSaveData.m_CardCreatId = 0;
            heroSaveData.m_HeroGold = CH.IniGold + TalentToGold;
            heroSaveData.m_HeroHp = CH.WallHp + TalentToHp;
            heroSaveData.m_HeroHpMax = CH.WallHp + TalentToHp;
            heroSaveData.m_HeroWallId = CH.WallId;
            heroSaveData.m_BaseCard = CH.BaseCard;
            heroSaveData.m_GameHeroLevel = GameHeroLeve;
            heroSaveData.m_PetId = petId;
            heroSaveData.m_DeckId = deckId;
            heroSaveData.m_HeroTalent_Point = 0;
            // Pet cooldown is read from the pet config only when a pet is chosen. With petId 0 it
            // keeps its default.
            if (petId != 0)
            {
                heroSaveData.m_PetCoolDown = Game.C_CfgData.DataCfg_Pets[petId].CoolDown;
            }
            heroSaveData.m_MzSkill_Id = CH.MzSkill;
            heroSaveData.m_MzSkill_CoolDown = CH.MzSkillCoolDown;

            //随机种子
            if (seedShow != 0)
            {
                // A nonzero seedShow fixes the seed and marks the run as not auto-seeded.
                // PlayData's achievement methods grant nothing unless m_AutoIniSeed is true.
                Game.C_RandSeed.Seed = seedShow;
                heroSaveData.m_IniSeed = seedShow;
                heroSaveData.m_AutoIniSeed = false;
            }
            else
            {
                // With seedShow 0 the generator picks its own seed, and that seed is recorded as
                // the initial seed.
                Game.C_RandSeed.iniSeed();
                heroSaveData.m_IniSeed = Game.C_RandSeed.Seed;
                heroSaveData.m_AutoIniSeed = true;
            }

            //属性始化
            heroSaveData.m_HeroBatleAtt = IniHeroBattleAtt();
            heroSaveData.m_HeroMazeAtt = IniHeroMazeAtt();

            // Total gold earned starts equal to the starting gold.
            heroSaveData.m_SumGold = heroSaveData.m_HeroGold;
            heroSaveData.m_FinishFight = new List<string>();
            heroSaveData.m_HeroTalent = new List<int>();
            heroSaveData.m_FinishAreaCount = new List<int>();
            // Ten zero counters are added up front so that indexes 0 through 9 can be used without
            // growing the list.
            for (int i = 0; i < 10; i++)
            {
                heroSaveData.m_FinishAreaCount.Add(0);
            }
            // This must run after m_HeroMazeAtt is filled and the seed is set, because it reads
            // that table and draws from the seeded generator.
            iniBossTrea();

            // Settings 250 and 251 supply the two candidate pools for the bless cards.
            AddCard(Game.C_CfgData.DataCfg_Setting[250].ValArray, Game.C_CfgData.DataCfg_Setting[251].ValArray);
            SaveHeroSaveData();
        }

        /// <summary>
        /// Adds one zero entry for each value from 0 through ConstPro.Battle_Hero_AttMax inclusive,
        /// so a lookup by any value in that range finds a key.
        /// </summary>
        Dictionary<Enum_HeroBattleAtt, int> IniHeroBattleAtt()
        {
            Dictionary<Enum_HeroBattleAtt, int> HeroBatleAtt = new Dictionary<Enum_HeroBattleAtt, int>();
            for (int i = 0; i <= ConstPro.Battle_Hero_AttMax; i++)
            {
                HeroBatleAtt.Add((Enum_HeroBattleAtt)i, 0);
            }
            return HeroBatleAtt;
        }

        /// <summary>
        /// Adds 31 keys, 0 through 30 inclusive, each set to 0.
        /// </summary>
        Dictionary<Enum_HeroMazeAtt, int> IniHeroMazeAtt()
        {
            Dictionary<Enum_HeroMazeAtt, int> HeroMazeAtt = new Dictionary<Enum_HeroMazeAtt, int>();
            for (int i = 0; i <= 30; i++)
            {
                HeroMazeAtt.Add((Enum_HeroMazeAtt)i, 0);
            }
            return HeroMazeAtt;
        }

        void iniBossTrea()
        {
            // The boss bless setting is used up: it is copied into the run as a bool and reset to
            // 0, so it applies to one new run only.
            Game.C_PlayerData.Hero.heroSaveData.m_Bless = Game.C_SetData.BossBless == 1 ? true : false;
            Game.C_SetData.BossBless = 0;

            // Maze area 20's award lists are the candidates for the boss treasure and card pools.
            int[] treasureAward = Game.C_CfgData.DataCfg_MazeArea[20].TreasureAward;
            int[] cardsAward = Game.C_CfgData.DataCfg_MazeArea[20].CardsAward;

            List<int> ts = new List<int>();
            List<int> ts2 = new List<int>();
            // A treasure is skipped when the run already owns it, which is checked only if the
            // owned table exists, or when it is locked and not unlocked on the account.
            for (int i = 0; i < treasureAward.Length; i++)
            {
                if (Game.C_PlayerData.Trea.Dic_TreasureDeskData != null)
                {
                    if (Game.C_PlayerData.Trea.Dic_TreasureDeskData.ContainsKey(treasureAward[i]))
                    {
                        continue;
                    }
                }
                if (Game.C_CfgData.DataCfg_Treasure[treasureAward[i]].Lock == 1)
                {
                    if (Game.C_PlayerData.Play.playSaveData.UnLockTrea.Contains(treasureAward[i]) == false)
                    {
                        continue;
                    }
                }
                ts.Add(treasureAward[i]);
            }
            for (int i = 0; i < cardsAward.Length; i++)
            {
                Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[cardsAward[i]];
                // Class 0 passes for every hero. Any other Class must equal m_HeroId.
                if (cfg_Card.Class != 0 && Game.C_PlayerData.Hero.heroSaveData.m_HeroId != cfg_Card.Class)
                {
                    continue;
                }
                if (cfg_Card.Lock == 1)
                {
                    if (Game.C_PlayerData.Play.playSaveData.UnLockCard.Contains(cardsAward[i]) == false)
                    {
                        continue;
                    }

                }
                int temp = cardsAward[i];
                // When the maze attribute indexed by the card's Type is above 0, the id is shifted
                // by ConstPro.Card_Up_Change before it goes into the pool.
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt)Game.C_CfgData.DataCfg_Card[temp].Type] > 0)
                {
                    temp += ConstPro.Card_Up_Change;
                }
                // Each eligible card id is added twice.
                ts2.Add(temp);
                ts2.Add(temp);
            }
            // Both pools go through the seeded generator's RandomList, and the results are stored
            // as the boss treasure and boss card lists.
            Game.C_PlayerData.Hero.heroSaveData.m_BossTrea = Game.C_RandSeed.RandomList(ts);
            Game.C_PlayerData.Hero.heroSaveData.m_BossCard = Game.C_RandSeed.RandomList(ts2);
        }

        /// <summary>
        /// Fills m_BlessCard with six CardData: the first three ids of the filtered cardadd pool
        /// after RandomList, then the first three of the cardbase pool. Each pool needs at least
        /// three eligible ids, or the indexing below goes past the end of the list.
        /// </summary>
        void AddCard(int[] cardadd, int[] cardbase)
        {
            List<CardData> TempToCard = new List<CardData>();
            List<int> ts = new List<int>();
            List<int> ts2 = new List<int>();
            for (int i = 0; i < cardadd.Length; i++)
            {
                // cardadd ids are filtered by lock state only. cardbase ids below are also
                // filtered by class.
                if (Game.C_CfgData.DataCfg_Card[cardadd[i]].Lock == 1)
                {
                    if (Game.C_PlayerData.Play.playSaveData.UnLockCard.Contains(cardadd[i]) == false)
                    {
                        continue;//没解锁
                    }
                }
                ts.Add(cardadd[i]);
            }
            for (int i = 0; i < cardbase.Length; i++)
            {
                Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[cardbase[i]];
                if (cfg_Card.Class != 0 && Game.C_PlayerData.Hero.heroSaveData.m_HeroId != cfg_Card.Class)
                {
                    continue;
                }

                if (cfg_Card.Lock == 1)
                {
                    if (Game.C_PlayerData.Play.playSaveData.UnLockCard.Contains(cardbase[i]) == false)
                    {
                        continue;//没解锁
                    }
                }
                ts2.Add(cardbase[i]);
            }
            ts = Game.C_RandSeed.RandomList(ts);
            ts2 = Game.C_RandSeed.RandomList(ts2);
            for (int i = 0; i < 3; i++)
            {
                // Only CardCfgId is assigned on these CardData entries.
                CardData tempCD = new CardData();
                tempCD.CardCfgId = ts[i];
                TempToCard.Add(tempCD);
            }
            for (int i = 0; i < 3; i++)
            {
                CardData tempCD = new CardData();
                tempCD.CardCfgId = ts2[i];
                TempToCard.Add(tempCD);
            }
            Game.C_PlayerData.Hero.heroSaveData.m_BlessCard = TempToCard;
        }
    }
}
