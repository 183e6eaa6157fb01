/*
 * Holds the account-wide progress (PlaySaveData), saved under "SavePlay": hero experience and game
 * levels, plus unlocked cards, pets, talents, decks, treasures, achievements and teams.
 * IniPlayData loads or creates that progress, fills in missing lists and the device id, and saves
 * only when it added something. The other methods update progress during play. Achievements unlock
 * once per id and only in auto-seeded runs. A team's first clear grants one Apple. Experience and
 * game-level gains rebuild the unlocked card or treasure lists from setting tables. The
 * achievement methods read Game.C_PlayerData.Hero, so hero data must be loaded before they run.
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
    [Serializable]
    public class PlayData
    {
        /// <summary>
        /// 当前账户全局存档数据
        /// </summary>
        public PlaySaveData playSaveData;

        //删除存档数据
        public void DeletePlayData()
        {
            //删除存档
            Tools.DestroyPersistentData("SavePlay");
        }

        //进入战斗用数据保存自动保存
        public void SavePlayData()
        {
            Debug.Log("SavePlayData");
            Tools.SavePersistentData<PlaySaveData>("SavePlay", playSaveData);
        }
        public void IniPlayData()
        {
            Debug.Log("IniPlayData");
            bool AddSave = false;
            playSaveData = new PlaySaveData();
            if (Tools.ExistPersistentData("SavePlay"))
            {
                playSaveData = JsonConvert.DeserializeObject<PlaySaveData>(Tools.LoadPersistentData("SavePlay"));
            }
            else
            {
                playSaveData.HeroExp = new List<int>();
                playSaveData.HeroShop = new List<int>();
                playSaveData.HeroGameLevel = new List<int>();
                playSaveData.UnLockCard = new List<int>();
                playSaveData.UnLockPets = new List<int>();
                playSaveData.UnLockTalent = new List<int>();
                playSaveData.UnLockDeck = new List<int>();
                playSaveData.UnLockTrea = new List<int>();
                playSaveData.UnLockAchieve = new List<int>();
                playSaveData.UnLockTeam = new List<int>();

                // HeroExp and HeroGameLevel get ten zero slots each because they are indexed by
                // hero id. HeroShop starts empty.
                for (int i = 0; i < 10; i++)
                {
                    playSaveData.HeroExp.Add(0);
                    playSaveData.HeroGameLevel.Add(0);

                }

                AddSave = true;
            }
            // When a loaded save has any of the five lists checked here set to null, that list
            // gets an empty replacement and the save is marked to be rewritten.
            if (playSaveData.UnLockPets == null)
            {
                playSaveData.UnLockPets = new List<int>();
                AddSave = true;
            }
            if (playSaveData.UnLockTalent == null)
            {
                playSaveData.UnLockTalent = new List<int>();
                AddSave = true;
            }

            if (playSaveData.UnLockTeam == null)
            {
                playSaveData.UnLockTeam = new List<int>();
                AddSave = true;
            }
            if (playSaveData.UnLockDeck == null)
            {
                playSaveData.UnLockDeck = new List<int>();
                AddSave = true;
            }
            if (playSaveData.HeroShop == null)
            {
                playSaveData.HeroShop = new List<int>();
                AddSave = true;
            }
            // A missing or empty SysUId is set to the device identifier. LogRecordData later uses
            // it as the prefix of leaderboard uids.
            if (playSaveData.SysUId == null || playSaveData.SysUId == "")
            {
                playSaveData.SysUId = SystemInfo.deviceUniqueIdentifier;
                AddSave = true;
            }
            if (AddSave)
            {
                SavePlayData();
            }
        }

        /// <summary>
        /// 成就改动时拍照成就
        /// </summary>
        public void TryAchieve(int id, int TryVal)
        {
            Cfg_Achieve CA = Game.C_CfgData.DataCfg_Achieve[id];
            bool DidWin;
            // A positive Val is a minimum, so TryVal >= Val wins. A Val of zero or less is a
            // maximum stored negated: Val -3 wins for TryVal 3 or lower, and Val 0 wins for TryVal
            // 0 or lower.
            if (CA.Val <= 0)
            {
                DidWin = TryVal <= -CA.Val;
            }
            else
            {
                DidWin = TryVal >= CA.Val;
            }
            //必须创建存档25年0808版本修改，必须有达成存档才行
            if (Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed && playSaveData.UnLockAchieve.Contains(id) == false && DidWin)
            {
                // This runs once per id and only in auto-seeded runs. It adds the achievement's
                // card award, saves, and posts an AchieveShow message carrying the id.
                playSaveData.UnLockAchieve.Add(id);
                playSaveData.UnLockCard.Add(CA.CardAward);
                SavePlayData();
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Achieve, new KeyValuesUpdate("AchieveShow", id));
            }
        }
        public void TryAchievePass(int AchIndex, int TryVal)
        {
            // The achievement id is AchIndex plus TryVal, so AchIndex 100 with TryVal 3 uses
            // achievement 103. No threshold is checked, and a CardAward of 0 adds no card.
            Cfg_Achieve CA = Game.C_CfgData.DataCfg_Achieve[AchIndex + TryVal];
            if (Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed && playSaveData.UnLockAchieve.Contains(AchIndex + TryVal) == false)
            {
                playSaveData.UnLockAchieve.Add(AchIndex + TryVal);
                if (CA.CardAward != 0)
                {
                    playSaveData.UnLockCard.Add(CA.CardAward);
                }
                SavePlayData();
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Achieve, new KeyValuesUpdate("AchieveShow", AchIndex + TryVal));
            }
        }

        public void TryAchieveDeck(int DeckId)
        {
        }

        /// <summary>
        /// Team id 999 is ignored. Any other team counts only the first time: it is recorded, one
        /// Apple is added, a ShowTalent message is posted and the save is written.
        /// </summary>
        public void FristTeam(int teamId)
        {
            if (teamId == 999)
            {
                return;
            }
            if (playSaveData.UnLockTeam.Contains(teamId) == false)
            {
                playSaveData.UnLockTeam.Add(teamId);
                playSaveData.Apple++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.SetTalent, new KeyValuesUpdate("ShowTalent", 0));
                SavePlayData();
            }
        }

        public void AddHeroExp(int Heroid, int score)
        {
            // Experience is capped at the last value in setting 10000's ValArray. With a cap of
            // 1000, current experience 950 and a score of 100, 1000 is stored. At the cap nothing
            // changes, not even the card list.
            int Expmac = Game.C_CfgData.DataCfg_Setting[10000].ValArray[Game.C_CfgData.DataCfg_Setting[10000].ValArray.Length - 1];
            if (playSaveData.HeroExp[Heroid] >= Expmac)
            {
                return;
            }
            playSaveData.HeroExp[Heroid] += score;
            if (playSaveData.HeroExp[Heroid] > Expmac)
            {
                playSaveData.HeroExp[Heroid] = Expmac;
            }
            // UnLockCard is rebuilt from nothing. For each hero index from 1 up, setting 10000+i
            // lists card ids, and setting 10000 lists their experience thresholds at the same
            // positions. Nothing is saved in this method.
            playSaveData.UnLockCard = new List<int>();
            for (int i = 1; i < playSaveData.HeroExp.Count; i++)
            {
                int[] Mac = Game.C_CfgData.DataCfg_Setting[10000].ValArray;
                int[] Ids = Game.C_CfgData.DataCfg_Setting[10000 + i].ValArray;
                // A hero whose list starts with 0 adds no cards. Otherwise that list must be at
                // least as long as the threshold list.
                if (Ids[0] != 0)
                {
                    for (int j = 0; j < Mac.Length; j++)
                    {
                        if (playSaveData.HeroExp[i] >= Mac[j])
                        {
                            playSaveData.UnLockCard.Add(Ids[j]);
                        }
                    }
                }
            }
            //成就解锁确定卡片
            for (int i = 0; i < playSaveData.UnLockAchieve.Count; i++)
            {
                // Every unlocked achievement's card award is added back after the rebuild.
                Cfg_Achieve CA = Game.C_CfgData.DataCfg_Achieve[Game.C_PlayerData.Play.playSaveData.UnLockAchieve[i]];
                int cardid = CA.CardAward;
                playSaveData.UnLockCard.Add(cardid);
            }
        }
        /// <summary>
        /// Raises one hero's game level by one, up to ConstPro.Hero_Hard_Level. Once the level
        /// passes 8 it returns early and leaves the unlocked treasures and the award alone. Nothing
        /// is saved here.
        /// </summary>
        public void AddHeroGameLevel(int Heroid)
        {
            //已经满级了，返回
            if (playSaveData.HeroGameLevel[Heroid] >= ConstPro.Hero_Hard_Level)
            {
                return;
            }
            playSaveData.HeroGameLevel[Heroid] ++;
            if (playSaveData.HeroGameLevel[Heroid] > 8)
            {
                //上限，直接结束，其他英雄同2关解锁法宝
                return;
            }
            // UnLockTrea is rebuilt. Hero i unlocks the first HeroGameLevel[i] entries of setting
            // 10100+i, so a level of 2 adds entries 0 and 1.
            playSaveData.UnLockTrea = new List<int>();
            for (int i = 1; i < playSaveData.HeroGameLevel.Count; i++)
            {
                int[] Ids = Game.C_CfgData.DataCfg_Setting[10100 + i].ValArray;
                if (Ids[0] != 0)
                {
                    for (int j = 0; j < Ids.Length; j++)
                    {
                        if (playSaveData.HeroGameLevel[i] > j)
                        {
                            playSaveData.UnLockTrea.Add(Ids[j]);
                        }
                    }
                }
            }
            //额外选牌奖励
            int[] Ids3 = Game.C_CfgData.DataCfg_Setting[10100 + Heroid].ValArray;
            // The award is the entry for the level just reached, so level 3 uses index 2. It is
            // posted to the UI as TreaLockAward.
            int AwardTreaId = Ids3[playSaveData.HeroGameLevel[Heroid] - 1];
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("TreaLockAward", AwardTreaId));
        }

    }

}
