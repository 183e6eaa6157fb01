/*
 * Keeps a history of finished runs under "SaveLogs", holding up to 20 entries, and turns one entry
 * into a leaderboard record. SaveLogsData records the hero, seed, result, deck, talents and
 * treasures at the end of a run, drops the oldest entry when the list is full, and writes the list
 * as JSON right away. The deck dictionary, talent list and treasure dictionary are assigned by
 * reference from the live player data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    [Serializable]
    public struct LogRecordData
    {
        //关联信息ID
        public int idTemp;
        //英雄备份
        public int Type;
        public int HeroId;
        public int BaseCard;
        public int PetId;
        public int PetLevel;
        //随机种子
        public ulong IniSeed;
        public bool AutoSeed;
        //其他
        public bool Win;
        public int Score;
        public string time;

        //玩家拥有的卡组备份
        public Dictionary<int, int> Dic_CardsDeskData;
        public Dictionary<int, CardData> Dic_CardsNewDeskData;

        //天赋备份
        public List<int> TalentData;

        //玩家拥有的宝藏备份
        public Dictionary<int, int> Dic_TreasureDeskData;

        /// <summary>
        /// Maps a log entry onto PlayerRankData. The uid joins the account SysUId and the log time
        /// with an underscore, and wincount carries HeroId. Example: BaseCard 0, Type 2, PetId 3,
        /// PetLevel 1 and talents [7, 8] give cards [10000, 2, 3, 1, 7, 8, 0, 0, 0, 0].
        /// </summary>
        public PlayerRankData ChangeToRankData()
        {
            PlayerRankData returnVal = new PlayerRankData();
            returnVal.uid = Game.C_PlayerData.Play.playSaveData.SysUId + "_" + time;
            returnVal.wincount = HeroId;
            returnVal.score = Score;
            string tempName = Game.C_SetData.PLayerName;
            // An empty or null player name is replaced by localized text 430.
            if (string.IsNullOrEmpty(tempName))
            {
                tempName = Game.C_Localization.GetLanguageTxt(430);
            }
            returnVal.uname = tempName;
            returnVal.nation = Game.C_SetData.Nation;

            // Without a deck snapshot, custom is an empty string.
            if (Dic_CardsNewDeskData != null)
            {
                returnVal.custom = JsonConvert.SerializeObject(Dic_CardsNewDeskData);
            }
            else
            {
                returnVal.custom = "";
            }

            returnVal.cards = new int[10];
            // BaseCard 0 is written as 10000 in the first slot.
            if (BaseCard == 0)
            {
                returnVal.cards[0] = 10000;
            }
            else
            {
                returnVal.cards[0] = BaseCard;
            }
            returnVal.cards[1] = Type;
            returnVal.cards[2] = PetId;
            returnVal.cards[3] = PetLevel;
            // At most five talents are copied, into slots 4 to 8, and slot 9 stays 0. TalentData
            // must not be null.
            for (int i = 0; i < UnityEngine.Mathf.Min(TalentData.Count, 5); i++)
            {
                returnVal.cards[i + 4] = TalentData[i];
            }

            int tempIndex = 0;
            // Only the treasure ids are exported, in the dictionary's enumeration order, and the
            // counts are dropped. Dic_TreasureDeskData must not be null.
            returnVal.treasure = new int[Dic_TreasureDeskData.Count];
            foreach (var item in Dic_TreasureDeskData)
            {
                returnVal.treasure[tempIndex] = item.Key;
                tempIndex++;
            }
            return returnVal;
        }
    }

    /// <summary>
    /// 存档数据类
    /// </summary>
    [Serializable]
    public class LogsData
    {
        /// <summary>
        /// 当前日志存档数据
        /// </summary>
        public List<LogRecordData> List_LogRecordData;

        //删除单条日志存档数据
        void DeleteLogsData(int id)
        {
            //删除存档
            if (Tools.ExistPersistentData("SaveLogs"))
            {
                // Removal and the rewrite happen only when a "SaveLogs" file already exists.
                List_LogRecordData.RemoveAt(id);
                Tools.SavePersistentData<List<LogRecordData>>("SaveLogs", List_LogRecordData);
            }
        }

        //删除日志存档数据
        public void DeleteLogsData()
        {
            List_LogRecordData = new List<LogRecordData>();
            Tools.DestroyPersistentData("SaveLogs");
        }

        /// <summary>
        /// 保存本局日志
        /// </summary>
        public void SaveLogsData(bool win, int score, int oldLevel)
        {
            // With 20 or more entries, the one at index 0 is removed before the new entry is
            // added. A full list of 20 goes to 19 and back to 20.
            if (List_LogRecordData.Count >= 20)
            {
               // 如果超过20个有销毁最早的一个
                DeleteLogsData(0);
            }

            // Dic_CardsDeskData keeps its default value. The CardData deck goes into
            // Dic_CardsNewDeskData instead.
            LogRecordData tempL = new LogRecordData
            {
                HeroId = Game.C_PlayerData.Hero.heroSaveData.m_HeroId,
                IniSeed = Game.C_PlayerData.Hero.heroSaveData.m_IniSeed,
                AutoSeed = Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed,
                Win = win,
                Score = score,
                time = System.DateTime.Now.ToString(),
                Type = oldLevel,
                BaseCard = Game.C_PlayerData.Hero.heroSaveData.m_BaseCard,
                PetId = Game.C_PlayerData.Hero.heroSaveData.m_PetId,
                PetLevel = Game.C_PlayerData.Hero.heroSaveData.m_PetLevel,
                Dic_CardsNewDeskData = Game.C_PlayerData.Desk.Dic_CardsDeskData,
                TalentData = Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent,
                Dic_TreasureDeskData = Game.C_PlayerData.Trea.Dic_TreasureDeskData,
            };
            List_LogRecordData.Add(tempL);

            Tools.SavePersistentData<List<LogRecordData>>("SaveLogs", List_LogRecordData);
        }

        /// <summary>
        /// Starts from an empty list so that SaveLogsData can be used when no save exists, then
        /// replaces it with the saved list when there is one.
        /// </summary>
        public void IniLogsData()
        {
            List_LogRecordData = new List<LogRecordData>();

            if (Tools.ExistPersistentData("SaveLogs"))
            {
                List_LogRecordData = JsonConvert.DeserializeObject<List<LogRecordData>>(Tools.LoadPersistentData("SaveLogs"));
                return;
            }
        }
    }
}
