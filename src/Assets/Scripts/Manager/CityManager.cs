/*
 * Runs the city map screen. On start it loads the saved city map, or generates and saves a new
 * one, then looks for the first activated island and, based on that island's id, shows one of
 * three things: the bless-card mode, a ranking flow, or a three-treasure boss reward. Awake
 * subscribes to UI and maze-event messages, so entering an island, adding cards, granting treasure
 * and refreshing ranks are all driven by message keys. The ranking path chains network callbacks:
 * fetch ranks, possibly re-upload locally saved ranks, upload the latest log as the player's
 * score, then reset hero HP. Treasure grants add attribute bonuses and then act on a trigger type
 * that can upgrade, add or replace cards.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRINOR;
using Newtonsoft.Json;
using System;
using System.IO;
using DG.Tweening;
using UnityEngine.UI;

namespace WELRINOR
{
    public class CityManager : MonoBehaviour
    {
        //城镇数据
        static CityMapData _InstanceCity = new CityMapData();
        #region 初始化
        void Start()
        {
            // Unity calls Start after Awake, so this object's listeners are already registered
            // when island setup sends its messages.
            iniCityMapIsLand();
        }
        #endregion

        /// <summary>
        /// Holds the config id from the most recent "CardAddBless" message. The next "CardAddBase"
        /// stamps it on the new card as its Bless value, so the bless message must arrive first; if
        /// none has arrived, the value is 0.
        /// </summary>
        int BlessCardCfgId;
        private void Awake()
        {
            // One listener serves several string keys; each key is tested separately, and keys
            // that match nothing are ignored.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
            {
                if (p.Key == "CityIsLandIni")
                {
                    ClickIsLand();
                }
                if (p.Key== "CardAddBless")
                {
                    BlessCardCfgId = ((CardData)p.Values).CardCfgId;
                }
                if (p.Key == "ReturnArea")
                {
                    GetAreaData();
                }
                if (p.Key== "CardAddBase")
                {
                    CardData tempCardData = new CardData();
                    tempCardData.CardCfgId = ((CardData)p.Values).CardCfgId;
                    // Post-increment: the card takes the current counter value and the saved
                    // counter moves on by one. Dictionary.Add throws if that id is already in the
                    // deck.
                    tempCardData.CardId = Game.C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
                    tempCardData.Bless = BlessCardCfgId;
                    Game.C_PlayerData.Desk.Dic_CardsDeskData.Add(tempCardData.CardId, tempCardData);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardBlessShow", tempCardData));
                    Game.C_PlayerData.Play.playSaveData.GameSumCard++;
                    // Achievement 2 is checked against the running total of cards gained.
                    Game.C_PlayerData.Play.TryAchieve(2, Game.C_PlayerData.Play.playSaveData.GameSumCard);
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEvenCall, (p) =>
            {
                // The message key is parsed as an integer, and int.Parse throws if the key is not
                // numeric. Only 12 is handled, and its Values is taken as a treasure id.
                int val =int.Parse(p.Key);
                if (val == 12)
                {
                    GetTrea((int)p.Values);
                }
            });
        }
        #region 关卡城镇点击进入
        /// <summary>
        /// Deck, hero, treasure and play data are all saved before scene 3 loads, so in-scene
        /// progress survives the switch.
        /// </summary>
        void ClickIsLand()
        {
            Game.C_PlayerData.Desk.SaveCardsDeskData();
            Game.C_PlayerData.Hero.SaveHeroSaveData(true);
            Game.C_PlayerData.Trea.SaveTreaDeskData();
            Game.C_PlayerData.Play.SavePlayData();
            Game.C_Scene.LoadScene(3);
        }
        #endregion
        #region 城市随机初始化
        /// <summary>
        /// Only the first island whose state is Activate is handled, because every branch inside
        /// the match returns.
        /// </summary>
        void iniCityMapIsLand() 
        {
            if (!Game.C_PlayerData.City.IsNewCity)
            {
                _InstanceCity = Game.C_PlayerData.City.cityMapData;
            }
            else 
            {             
                _InstanceCity.NewCityIsLandMap();
                // A freshly generated map is saved straight away.
                Game.C_PlayerData.City.SaveCityData(_InstanceCity);
            }
            foreach (var item in _InstanceCity.List_CityIsLand)
            {
                if (item.Value.IsLandState == CityIsLandState.Activate)
                {
                    //添加主城显示BOOS
                    Game.C_TempData.str_MainCity.SeletLandId = item.Value.IsLandId;
                    // The chosen island's id and seed are kept in temp data for use elsewhere.
                    Game.C_TempData.str_MainCity.SeletLandSeed = item.Value.IniSeed;
                    AreaAwardData awardData = new AreaAwardData();
                    if (item.Value.IsLandId == 1)
                    {
                        //是否解锁商店强化功能
                        if (!Game.C_PlayerData.Hero.heroSaveData.m_Bless) 
                        {
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Mod0", 0));
                        }
                        else 
                        {
                            awardData.Cards = Game.C_PlayerData.Hero.heroSaveData.m_BlessCard;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Mod1", awardData));
                        }
                        return;
                    }
                    //排行
                    if (item.Value.IsLandId == 4)
                    {
                        Debug.Log("Mod3");
                        GetAreaData();
                        return;
                    }
                    //宝藏
                    awardData.Treasure = new List<int>();
                    // The first three entries of m_BossTrea are taken and removed, in queue order.
                    // For example, [5,8,2,9] yields rewards [5,8,2] and leaves [9]. With fewer
                    // than three entries, indexing [0] throws.
                    for (int i = 0; i < 3; i++)
                    {
                        awardData.Treasure.Add(Game.C_PlayerData.Hero.heroSaveData.m_BossTrea[0]);
                        Game.C_PlayerData.Hero.heroSaveData.m_BossTrea.RemoveAt(0);
                    }
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Mod2", awardData));                    
                    return;
                }
            }
        }
        void GetAreaData()
        {
            // Fetches rank data with arguments 1 and 6. Success continues to GetRankData; failure
            // goes to ShowNetError, which sends "Mod4" carrying the error text.
            System.Action<string> succAction = new System.Action<string>((s) =>
            {             
                GetRankData(s);
            });
            System.Action<string> failAction = new System.Action<string>((s) =>
            {
                ShowNetError(s);
            });

            Game.C_Network.GetRank(1, 6, succAction, failAction);
        }
        #endregion

        #region 排行榜数据
        void GetRankData(string s) 
        {
            // If the server returns fewer than six ranks, every locally saved rank is posted back
            // one by one. AreaUpData runs in both cases, without waiting for those posts.
            if (JsonConvert.DeserializeObject<GetRankData>(s).data.ranks.Count < 6)
            {
                // A null result from local storage skips the re-upload.
                string rankJson = Tools.LoadRankData();
                if (rankJson != null)
                {
                    List<PlayerRankData> saveRanks = JsonConvert.DeserializeObject<List<PlayerRankData>>(rankJson);
                    for (int i = 0; i < saveRanks.Count; i++)
                    {
                        Debug.Log(saveRanks[i].score + "  " + saveRanks[i].uname);
                        UpRankData(saveRanks[i]);
                    }
                }
            }
            AreaUpData();
        }
        void ShowNetError(string s) 
        {
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Mod4", s));
        }
        #endregion
        #region 更新排行榜和iy玩家数据
        /// <summary>
        /// Posts one rank record; both callbacks only log the response.
        /// </summary>
        void UpRankData(PlayerRankData rankData)
        {
            System.Action<string> succAction = new System.Action<string>((s) =>
            {
                Debug.Log(s);
            });
            System.Action<string> failAction = new System.Action<string>((s) =>
            {
                Debug.Log(s);
    });
            UpRankData rank = new UpRankData();
            rank.data = rankData;
            Game.C_Network.RequestPost(rank, succAction, failAction);         
        }
        void AreaUpData()
        {
            System.Action<string> succAction = new System.Action<string>((s) =>
            {
                ShowNet();
            });
            System.Action<string> failAction = new System.Action<string>((s) =>
            {
                Debug.Log(s);
            });
            UpRankData rank = new UpRankData();
            // Uses the last log record as the player's rank entry, so an empty log list throws
            // here.
            rank.data = Game.C_PlayerData.Logs.List_LogRecordData[Game.C_PlayerData.Logs.List_LogRecordData.Count - 1].ChangeToRankData();
            Game.C_Network.RequestPost(rank, succAction, failAction);
            // The score is stored on the hero as soon as the request is sent, before any reply.
            Game.C_PlayerData.Hero.heroSaveData.m_SumFightScore = rank.data.score;
        }
        /// <summary>
        /// Runs only after the score upload succeeds.
        /// </summary>
        void ShowNet() 
        {
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Mod3", 0));
            int level = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[Game.C_PlayerData.Hero.heroSaveData.m_HeroId];
            // Both current and max HP are reset to 3000 plus 500 per game level of the current
            // hero. For example, level 4 gives 3000 + 4*500 = 5000.
            Game.C_PlayerData.Hero.heroSaveData.m_HeroHp = 3000 + level * 500;
            Game.C_PlayerData.Hero.heroSaveData.m_HeroHpMax = 3000 + level * 500;
        }


        #endregion
        #region 进入领主界面重算属性
        void GetTrea(int Id)
        {
            // Records how many of each treasure the player owns: an existing id is incremented, a
            // new one starts at 1.
            if (Game.C_PlayerData.Trea.Dic_TreasureDeskData.ContainsKey(Id))
            {
                Game.C_PlayerData.Trea.Dic_TreasureDeskData[Id]++;
            }
            else 
            {
                Game.C_PlayerData.Trea.Dic_TreasureDeskData.Add(Id, 1);
            }
            // AttType and AttVal are parallel arrays; a type of 0 marks an unused slot. Any other
            // type is cast to Enum_HeroMazeAtt, and the value at the same index is added.
            for (int i = 0; i < Game.C_CfgData.DataCfg_Treasure[Id].AttType.Length; i++)
            {
                if (Game.C_CfgData.DataCfg_Treasure[Id].AttType[i]!=0)
                {
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt)Game.C_CfgData.DataCfg_Treasure[Id].AttType[i]] += Game.C_CfgData.DataCfg_Treasure[Id].AttVal[i];
                }
            }
            // Same parallel-array rule as above, applied to battle attributes.
            for (int i = 0; i < Game.C_CfgData.DataCfg_Treasure[Id].BattleAttType.Length; i++)
            {
                if (Game.C_CfgData.DataCfg_Treasure[Id].BattleAttType[i] != 0)
                {
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[(Enum_HeroBattleAtt)Game.C_CfgData.DataCfg_Treasure[Id].BattleAttType[i]] += Game.C_CfgData.DataCfg_Treasure[Id].BattleAttVal[i];
                }
            }
            // TriggerType bands: 1–10 open the card desk UI and send a per-type key; 11–20 upgrade
            // TriggerVal random cards; 21–30 add TriggerVal cards; 40 replaces the base card.
            // Zero, negative values, 31–39 and values above 40 trigger nothing.
            if (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType>0)
            {
                if (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType <= 10) 
                {
                    Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                    // Cases map to different UI keys; for example, type 5 sends "2" and type 6
                    // sends "0". Type 10 only opens the form.
                    switch (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType)
                    {
                        case 1:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("5", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 2:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("6", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 3:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("7", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 4:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("8", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 5:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("2", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                            case 6:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("0", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 7:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("1", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 8:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("3", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                        case 9:
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("4", Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal));
                            break;
                    }
                }
                else if (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType <= 20)
                {
                    for (int i = 0; i < Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal; i++)
                    {
                        // The card type filter is TriggerType minus 10. For example, 13 upgrades
                        // only cards of type 3.
                        RandUpCard(Game.C_CfgData.DataCfg_Treasure[Id].TriggerType - 10);
                    }
                }
                else if (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType <= 30)
                {
                    for (int i = 0; i < Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal; i++)
                    {
                        // Each pass takes the next card from the hero's boss card queue.
                        GetCard(-Game.C_CfgData.DataCfg_Treasure[Id].TriggerType + 20);
                    }
                }
                else if (Game.C_CfgData.DataCfg_Treasure[Id].TriggerType == 40)
                {
                    // TriggerVal is a settings id whose ValArray lists candidate cards; one is
                    // picked with the seeded random.
                    int[] baseCards = Game.C_CfgData.DataCfg_Setting[Game.C_CfgData.DataCfg_Treasure[Id].TriggerVal].ValArray;
                    int newCardId = Game.C_RandSeed.RandUesSeedArray(baseCards);
                    ChangeBaseCard(newCardId);
                    Debug.Log("ChangeBaseCard");
                }

            }
            Debug.Log("Trea=" + Id);
            // Every treasure, whatever its trigger, ends by announcing the award, refreshing
            // attributes, counting the treasure and checking achievement 3.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("TreaAward", Id));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("AttUpData", 0));
            Game.C_PlayerData.Play.playSaveData.GameSumTrea++;
            Game.C_PlayerData.Play.TryAchieve(3, Game.C_PlayerData.Play.playSaveData.GameSumTrea);
        }
        void GetCard(int id)
        {
            CardData cardData = new CardData();
            // Takes the front of m_BossCard and removes it, so an empty queue throws.
            cardData.CardCfgId = Game.C_PlayerData.Hero.heroSaveData.m_BossCard[0];
            Game.C_PlayerData.Hero.heroSaveData.m_BossCard.RemoveAt(0);
            cardData.CardId = Game.C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
            Game.C_PlayerData.Desk.Dic_CardsDeskData.Add(cardData.CardId, cardData);

            Debug.Log("GetCard=" + cardData.CardCfgId);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", cardData));
            Game.C_PlayerData.Play.playSaveData.GameSumCard++;
            Game.C_PlayerData.Play.TryAchieve(2, Game.C_PlayerData.Play.playSaveData.GameSumCard);
        }
        void RandUpCard(int type) 
        {
            List<int> idList = new List<int>();
            // Candidates are deck keys whose card config has UpCard other than 1. Type 0 accepts
            // every such card; any other type must match the config Type.
            foreach (var item in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                if (Game.C_CfgData.DataCfg_Card[item.Value.CardCfgId].UpCard != 1)
                {
                    if (type == 0)
                    {
                        idList.Add(item.Key);
                    }
                    else
                    {
                        if (Game.C_CfgData.DataCfg_Card[item.Value.CardCfgId].Type == type)
                        {
                            idList.Add(item.Key);
                        }
                    }
                }
            }
            // If no card qualifies, nothing is upgraded and no message is sent.
            if (idList.Count ==0)
            {
                return;
            }
            int id = Game.C_RandSeed.RandUesSeedList(idList);
            UpCard(Game.C_PlayerData.Desk.Dic_CardsDeskData[id]);
        }
        void UpCard(CardData carddata) 
        {
            CardData newData = new CardData();
            // The upgraded config id is the old id plus ConstPro.Card_Up_Change. Bless is shifted
            // by the same amount only when it is above 0. Only CardCfgId, CardId, Frist and Bless
            // are set on the new object, which replaces the entry under the same key.
            newData.CardCfgId = carddata.CardCfgId + ConstPro.Card_Up_Change;
            newData.CardId= carddata.CardId;
            newData.Frist= carddata.Frist;
            if (carddata.Bless > 0)
            {
                newData.Bless = carddata.Bless + ConstPro.Card_Up_Change;
            }
            else 
            {
                newData.Bless = carddata.Bless;
            }
            Game.C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId] = newData;
            Debug.Log("CardUp=" + Game.C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId].CardCfgId);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", newData));
        }
        private void ChangeBaseCard(int id) 
        {
            // The base card changes only if the id exists in the card config; otherwise the id is
            // just logged.
            if (Game.C_CfgData.DataCfg_Card.ContainsKey(id))
            {
                Debug.Log("ChangeBaseCard");
                Game.C_PlayerData.Hero.heroSaveData.m_BaseCard = id;
            }
            else
            {
                Debug.Log("基础卡牌改变错误id="+id);
            }
        }
        #endregion
    }
}
