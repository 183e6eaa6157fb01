/*
 * Collects the hero, pet and deck choices made before a run and then starts that run. Awake
 * registers one HeroStart listener that dispatches on the message key. Selection keys store
 * choices in private fields, and pet keys spend Gold_R and save. StartGame wipes the previous
 * run's save data, builds new hero, deck and treasure data from the stored choices, adds talent
 * and treasure bonuses, and loads the city scene. OnEnable loads player and log data before Start,
 * which may add DLC heroes to HeroShop and saves only when something was added.
 */
using System;
using static WELRINOR.Game;
using UnityEngine;
using Steamworks;

namespace WELRINOR
{
    /// <summary>
    /// 游戏监听器
    /// </summary>
    public class LogonManager : MonoBehaviour
    {
        /// <summary>
        /// These choices are filled by HeroStart messages and read by StartGame. The initial values
        /// stay in effect if the matching message never arrives.
        /// </summary>
        private int SeletHeroId = 1;
        
        private int SeletPets = 10;
        private int SeletDeck = 1;
        /// <summary>
        /// The seed comes from the SeletHero message and is passed unchanged to the hero data.
        /// </summary>
        ulong SeedShow;
        /// <summary>
        /// 选择开始进行此关卡难度
        /// </summary>
        int GameHeroLeve;

        /// <summary>
        /// Unity calls this after Awake and before Start, so playSaveData is loaded before Start's
        /// HeroShop checks read it.
        /// </summary>
        void OnEnable()
        {
            C_PlayerData.Play.IniPlayData(); //初始化个人信息
            C_PlayerData.Logs.IniLogsData(); //初始化日志信息
        }

        private void Start()
        {
            // Steam DLC detection runs only when the Steam API has initialized and GameMod is 2.
            // The first-logon grant below runs in every case.
            if (SteamManager.Initialized && GameMod == 2)
            {
                SteamAutoSetDLC();
                SteamUserStats.RequestCurrentStats();
            }

            LastAutoSetDLc(); //最后一次自动类型dlc
        }

        private void Awake()
        {
            C_MsgEvent.AddMsgListener(Enum_EvenKey.HeroStart, p =>
            {
                // An upgrade buys the pet's UpId entry at that entry's CostLock. An UpId of 0
                // means there is no upgrade, and the return leaves the whole handler. For example,
                // Gold_R 500 and a cost of 300 leave 200 and add the upgraded id.
                if (p.Key == "UpPet")
                {
                    int PetId = (int) p.Values;
                    int PetUpid = C_CfgData.DataCfg_Pets[PetId].UpId;
                    if (PetUpid == 0)
                    {
                        return;
                    }

                    int cost = C_CfgData.DataCfg_Pets[PetUpid].CostLock;
                    if (C_PlayerData.Play.playSaveData.Gold_R >= cost)
                    {
                        C_PlayerData.Play.playSaveData.Gold_R -= cost;
                        C_PlayerData.Play.playSaveData.UnLockPets.Add(PetUpid);
                        C_PlayerData.Play.SavePlayData();
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetPets", SeletHeroId));
                    }
                }
                
                if (p.Key == "UnLockPet")
                {
                    int PetId = (int) p.Values;
                    int cost = C_CfgData.DataCfg_Pets[PetId].CostLock;
                    // Requires enough gold and a pet that is not yet unlocked. If either check
                    // fails, nothing is spent, saved or sent.
                    if (C_PlayerData.Play.playSaveData.Gold_R >= cost && !C_PlayerData.Play.playSaveData.UnLockPets.Contains(PetId))
                    {
                        C_PlayerData.Play.playSaveData.Gold_R -= cost;
                        if (!C_PlayerData.Play.playSaveData.UnLockPets.Contains(PetId))
                        {
                            C_PlayerData.Play.playSaveData.UnLockPets.Add(PetId);
                        }
                        
                        C_PlayerData.Play.SavePlayData();
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetPets", SeletHeroId));
                    }
                }

                if (p.Key == "SeletHero")
                {
                    // The payload is a List<ulong> holding hero id, seed and difficulty in that
                    // order. The id and difficulty are narrowed to int.
                    var list = (System.Collections.Generic.List<ulong>) p.Values;
                    SeletHeroId = (int)list[0];
                    SeedShow = list[1];
                    GameHeroLeve = (int) list[2];
                }

                if (p.Key == "SeletPets")
                {
                    // Choosing pets moves on to deck selection: the deck form is opened and told
                    // the current hero.
                    SeletPets = (int) p.Values;
                    C_UI.ShowUIForms("UISeletDeck");
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetDeck", SeletHeroId));
                }

                if (p.Key == "SeletDeck")
                {
                    SeletDeck = (int) p.Values;
                }

                if (p.Key == "ShowDeck")
                {
                    C_UI.ShowUIForms("UIMaze_CardUpDesk");
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowSeletDeck", SeletDeck));
                }

                if (p.Key == "StartGame")
                {
                    StartGame();
                }
            });
        }

        /// <summary>
        /// All five Delete calls run before any Ini call, so nothing from the previous run is left
        /// in the new data. Treasure bonuses are read after IniTreaDeskData, which therefore has to
        /// run first.
        /// </summary>
        private void StartGame()
        {
            C_PlayerData.Maze.DeleteMazeData(); //删除肉鸽
            C_PlayerData.City.DeleteCityData(); //删除城镇
            C_PlayerData.Hero.DeleteHeroData(); //删除英雄
            C_PlayerData.Desk.DeleteDeskData(); //删除卡牌
            C_PlayerData.Trea.DeleteTreaData(); //删除宝物
            //--------------创建数据--------------
            C_PlayerData.Hero.IniPalyerHeroData(SeletHeroId, SeedShow, GameHeroLeve, SeletPets, SeletDeck); //初始化个人英雄数据
            C_PlayerData.Desk.IniCardsDeskData(SeletDeck); //初始化玩家卡牌信息
            C_PlayerData.Trea.IniTreaDeskData(); //初始化玩家宝物信息
            //--------------传递数据--------------

            foreach (int talent_id in C_PlayerData.Play.playSaveData.UnLockTalent)
            {
                // AttType and AttVal are parallel arrays. Entry i names an attribute through the
                // enum cast, and the value at the same index is added to it, stacking on what
                // IniPalyerHeroData set. The battle arrays below work the same way.
                for (int i = 0; i < C_CfgData.DataCfg_Talent[talent_id].AttType.Length; i++)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt) C_CfgData.DataCfg_Talent[talent_id].AttType[i]] += C_CfgData.DataCfg_Talent[talent_id].AttVal[i];
                }

                for (int i = 0; i < C_CfgData.DataCfg_Talent[talent_id].BattleAttType.Length; i++)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[(Enum_HeroBattleAtt) C_CfgData.DataCfg_Talent[talent_id].BattleAttType[i]] += C_CfgData.DataCfg_Talent[talent_id].BattleAttVal[i];
                }
            }
            
            foreach (var trea in C_PlayerData.Trea.Dic_TreasureDeskData)
            {
                // Key 0 in the treasure collection is skipped and gives no bonus.
                if (trea.Key == 0)
                {
                    continue;
                }

                for (int i = 0; i < C_CfgData.DataCfg_Treasure[trea.Key].AttType.Length; i++)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt) C_CfgData.DataCfg_Treasure[trea.Key].AttType[i]] += C_CfgData.DataCfg_Treasure[trea.Key].AttVal[i];
                }
                
                
                for (int i = 0; i < C_CfgData.DataCfg_Treasure[trea.Key].BattleAttType.Length; i++)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[(Enum_HeroBattleAtt) C_CfgData.DataCfg_Treasure[trea.Key].BattleAttType[i]] += C_CfgData.DataCfg_Treasure[trea.Key].BattleAttVal[i];
                }
            }
            
            // The scene is loaded only after every bonus has been applied to heroSaveData.
            C_Scene.LoadScene((int)SceneId.CityScene);
        }

        /// <summary>
        /// For each installed DLC, its index i serves as the hero id. The encoded value for i is
        /// added to HeroShop unless it is already there. idToSave reads a three-row table, so i
        /// must be 0, 1 or 2.
        /// </summary>
        private void SteamAutoSetDLC()
        {
            bool change = false;
            int count = SteamApps.GetDLCCount();
            for (int i = 0; i < count; i++)
            {
                AppId_t id;
                bool avail;
                string innerName;

                SteamApps.BGetDLCDataByIndex(i, out id, out avail, out innerName, 128);
                if (SteamApps.BIsDlcInstalled(id))
                {
                    if (!Tools.TryHeroSaveid(i))
                    {
                        C_PlayerData.Play.playSaveData.HeroShop.Add(Tools.idToSave(i));
                        change = true;
                    }
                }
            }

            if (change)
            {
                C_PlayerData.Play.SavePlayData();
            }
        }

        /// <summary>
        /// Adds hero ids 0 and 1 to HeroShop when FirstLogonTime parses to a moment before the
        /// fixed cutoff. Both passes make the same time comparison, so either both ids are
        /// considered or neither is.
        /// </summary>
        private void LastAutoSetDLc()
        {
            bool change = false;
            for (int i = 0; i < 2; i++)
            {
                var playtime = System.Convert.ToDateTime(C_SetData.FirstLogonTime);
                var totime = System.Convert.ToDateTime("2019/8/12 12:00:00");
                Debug.Log(playtime + "  " + totime);
                if (playtime < totime)
                {
                    Debug.Log("自动购买DLC");
                    if (!Tools.TryHeroSaveid(i))
                    {
                        C_PlayerData.Play.playSaveData.HeroShop.Add(Tools.idToSave(i));
                        change = true;
                    }
                }
            }


            if (change)
            {
                C_PlayerData.Play.SavePlayData();
            }
        }
    }
}
