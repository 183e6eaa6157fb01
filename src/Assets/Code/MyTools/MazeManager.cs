/*
 * Runs one maze floor by turning UI and event messages into changes to the shared player data in
 * C_PlayerData (hero stats, gold, the card deck dictionary, treasure counts and play totals).
 * Awake registers two C_MsgEvent listeners, and Unity runs it before Start. One listener reacts to
 * clicks on activated maze tiles and routes by area type to a battle scene, an NPC, rest,
 * treasure, event or rank form, or back to scene 3. The other decodes numeric MazeEvenCall keys
 * into the private helpers below. Start then loads or builds the map. Nearly every change is
 * answered with a UI message such as "CardAward", "HpUpData" or "GoldUpData".
 */
using System.Collections.Generic;
using UnityEngine;
using static WELRINOR.Game;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    /// <summary>
    /// _InstanceMaze starts as an empty MazeMapData. iniMazeMapArea either replaces it with the
    /// saved map or fills it in, and every later handler reads the tile grid and reward pools from
    /// it.
    /// </summary>
    public class MazeManager : MonoBehaviour
    {
        //实体迷宫地图
        MazeMapData _InstanceMaze = new MazeMapData();
        void Start()
        {
            // Both the selected land id and its seed come from temporary main-city data. They only
            // matter when iniMazeMapArea has to build a new maze.
            int mapId = C_TempData.str_MainCity.SeletLandId;
            ulong seed = C_TempData.str_MainCity.SeletLandSeed;
            iniMazeMapArea(mapId, seed);
            // GetAwardArea is set by IntoOtherArea and IntoArena and cleared by LevelArea. A
            // non-null value after the map is ready makes the treasure form open straight away.
            if (_InstanceMaze.GetAwardArea != null)
            {
                C_UI.ShowUIForms("UIMaze_Treasure");
            }
        }
        /// <summary>
        /// The listeners are registered here so they exist before Start initializes the map and
        /// sends "MazeIni".
        /// </summary>
        void Awake()
        {
            #region UI事件
            //点击迷宫格处理
            C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                // Every UI message reaches this listener, so any key other than "ClickArea" is
                // ignored here.
                if (p.Key == "ClickArea")
                {
                    // The payload must be a MazeTile. Its X and Y index the jagged Array_MazeArea
                    // grid of the current map.
                    MazeTile mazeTile = (MazeTile)p.Values;
                    MazeArea mazeArea = _InstanceMaze.Array_MazeArea[mazeTile.X][mazeTile.Y];
                    // Tiles in any other state do nothing, so a click only acts on areas the map
                    // has made reachable.
                    if (mazeArea.AreaState == MazeAreaState.Activate)
                    {
                        // The area is stored as NowIntoArea and marked finished before
                        // dispatching. GetCard(0), GetTrea(0) and ChangeAllCard read
                        // NowIntoArea.AreaId later to choose their reward pool, so this assignment
                        // must come first.
                        C_PlayerData.Maze.mazeMapData.NowIntoArea = mazeArea;
                        C_PlayerData.Maze.mazeMapData.FinishMazeArea(mazeArea.Tile);
                        switch (mazeArea.AreaType)
                        {
                            // Monster, Elite and Boss all call IntoBattleArea with the area id and
                            // team and then load scene 4. Only Boss also sets BossBless.
                            case MazeAreaType.Monster:
                                _InstanceMaze.IntoBattleArea(mazeArea.AreaId, mazeArea.Team);
                                C_Scene.LoadScene(4);
                                break;
                            case MazeAreaType.Elite:
                                _InstanceMaze.IntoBattleArea(mazeArea.AreaId, mazeArea.Team);
                                C_Scene.LoadScene(4);
                                break;
                            case MazeAreaType.Boss:
                                C_SetData.BossBless = 1;
                                _InstanceMaze.IntoBattleArea(mazeArea.AreaId, mazeArea.Team);
                                C_Scene.LoadScene(4);
                                break;
                            // Shop and Work open the same NPC form. They differ only in the NpcMod
                            // value sent after it is shown, 0 for Shop and 1 for Work.
                            case MazeAreaType.Shop:
                                C_UI.ShowUIForms("UIMaze_NPC");
                                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("NpcMod", 0));
                                break;
                            case MazeAreaType.Rest:
                                C_UI.ShowUIForms("UIMaze_Rest");
                                break;
                            case MazeAreaType.Work:
                                C_UI.ShowUIForms("UIMaze_NPC");
                                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("NpcMod", 1));
                                break;
                            // The treasure form receives the area id through its own MazeTreasure
                            // channel, not the general UI channel.
                            case MazeAreaType.Treasure:
                                C_UI.ShowUIForms("UIMaze_Treasure");
                                C_MsgEvent.SendMessage(Enum_EvenKey.MazeTreasure, new KeyValuesUpdate("UpData", mazeArea.AreaId));
                                break;
                            // IntoMazeEvenArea chooses the event for this area. The returned id is
                            // forwarded to the event form.
                            case MazeAreaType.Unknown:
                                int evenId = _InstanceMaze.IntoMazeEvenArea(mazeArea);
                                C_UI.ShowUIForms("UIMaze_MazeEven");
                                C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("UpData", evenId));
                                break;
                            case MazeAreaType.Arena:
                                C_UI.ShowUIForms("UIRank");
                                C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("MyRankFight", 0));
                                break;
                            // This branch saves only the maze data before returning to scene 3.
                            // LevelArea, by contrast, also saves hero, deck, treasure and play
                            // data.
                            case MazeAreaType.None:
                                C_PlayerData.Maze.SaveMazeData();
                                C_Scene.LoadScene(3);
                                break;
                            default:
                                break;
                        }
                    }
                }
            });
            #endregion
            #region 事件求救
            // The key must be a numeric string, because int.Parse throws FormatException on
            // anything else. The type of Values depends on the code: int for most, CardData for 70
            // to 75, PlayerRankData for 999. Codes with no case, such as 28 to 39 or 43 to 69, do
            // nothing, and 76 to 79 are explicit no-ops.
            C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEvenCall, delegate (KeyValuesUpdate p)
            {
                switch (int.Parse(p.Key))
                {
                    case 0:
                        LevelArea();
                        break;
                    case 1:
                        // The payload is passed through unchanged, so the sender decides which
                        // event the form shows next.
                        C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("UpData", p.Values));
                        break;
                    case 2:
                        ChangeHp((int)p.Values);
                        break;
                    case 3:
                        ChangeMaxHp((int)p.Values);
                        break;
                    case 4:
                        ChangeGold((int)p.Values);
                        break;
                    case 5:
                        Rest((int)p.Values);
                        break;
                    case 6:
                        GetCard((int)p.Values);
                        break;
                    case 7:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        // Codes 7 to 11, 15 to 19 and 24 to 27 each open the card desk form with a
                        // numeric mode key. For example, 7 sends "0", 19 sends "13" and 24 sends
                        // "9". Codes 8, 10 and 11 send 0 instead of the incoming value.
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 0, (int)p.Values));
                        break;
                    case 8:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 1, 0));
                        break;
                    case 9:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 2, (int)p.Values));
                        break;
                    case 10:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 3, 0));
                        break;
                    case 11:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 4, 0));
                        break;
                    case 12:
                        GetTrea((int)p.Values);
                        break;
                    case 13:
                        IntoOtherArea((int)p.Values);
                        break;
                    //升级随机卡牌
                    case 14:
                        RandUpCard((int)p.Values);
                        break;
                    case 15:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 5, (int)p.Values));
                        break;
                    case 16:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 6, (int)p.Values));
                        break;
                    case 17:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 7, (int)p.Values));
                        break;
                    case 18:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 8, (int)p.Values));
                        break;
                    case 19:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 13, (int)p.Values));
                        break;
                    case 20:
                        // Values is unboxed directly as the battle attribute enum. That attribute
                        // rises by exactly one, and the UI is asked to refresh attributes.
                        C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[(Enum_HeroBattleAtt)p.Values]++;
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("AttUpData", 0));
                        break;
                    case 21:
                        UpAllCard((int)p.Values);
                        break;
                    case 22:
                        ChangeAllCard((int)p.Values);
                        break;
                    case 23:
                        ChangeBaseCard((int)p.Values);
                        break;
                    case 24:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 9, (int)p.Values));
                        break;
                    case 25:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 10, (int)p.Values));
                        break;
                    case 26:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 11, (int)p.Values));
                        break;
                    case 27:
                        C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 12, (int)p.Values));
                        break;
                    case 40:
                        ChangeGold_R((int)p.Values);
                        break;
                    //宠物升级
                    case 41:
                        // The level is raised before the lookup. The card shown comes from the pet
                        // config entry for m_PetId and is only a display CardData; it is not added
                        // to the deck.
                        C_PlayerData.Hero.heroSaveData.m_PetLevel++;
                        CardData petCardData = new CardData();
                        petCardData.CardCfgId = C_CfgData.DataCfg_Pets[C_PlayerData.Hero.heroSaveData.m_PetId].ShowCard;
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PetUpShow", petCardData));
                        break;

                    case 42:
                        ChangeGold_T((int)p.Values);
                        break;

                    #region 商店
                    case 70:
                        BuyCard((CardData)p.Values);
                        break;
                    case 71:
                        UpCard((CardData)p.Values);
                        break;
                    case 72:
                        RemoveCard((CardData)p.Values);
                        break;
                    case 73:
                        ChangeCard((CardData)p.Values);
                        break;
                    case 74:
                        CopyCard((CardData)p.Values);
                        break;
                    case 75:
                        // The Frist value is read from the same CardData that is passed in, so
                        // FristCard rewrites the deck entry with whatever Frist the sender put on
                        // it.
                        FristCard((CardData)p.Values, ((CardData)p.Values).Frist);
                        break;
                    case 76:
                        break;
                    case 77:
                        break;
                    case 78:
                        break;
                    case 79:
                        break;
                    case 80:
                        BuyTrea((int)p.Values);
                        break;
                        #endregion
                    #region 战局处理
                    case 96:
                        // This asks the map for the work area's event ids and hands the list to
                        // the event form as "IniWork".
                        List<int> workEvenIds = _InstanceMaze.IntoMazeWorkArea();
                        C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("IniWork", workEvenIds));
                        break;
                    case 97:
                        // Codes 97 to 99 differ only in the GetAreaAward arguments for the given
                        // area id. In this file, Cards is read after a non-zero second argument
                        // and Treasure after a non-zero third. Code 97 sends only the three cards,
                        // while 98 and 99 send the whole award object.
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SeletCards", _InstanceMaze.GetAreaAward((int)p.Values, 3, 0, false).Cards));
                        break;
                    case 98:
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopAward", _InstanceMaze.GetAreaAward((int)p.Values, 5, 5, false)));
                        break;
                    case 99:
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("AreaAward", _InstanceMaze.GetAreaAward((int)p.Values, 3, 1, true)));
                        break;
                    case 999:
                        IntoArena((PlayerRankData)p.Values);
                        break;
                        #endregion
                }
            });
            #endregion
        }
        //初始化地图
        void iniMazeMapArea(int mapId, ulong seed)
        {
            // When a saved maze exists, mapId and seed are ignored. The saved object itself
            // becomes _InstanceMaze, so both names refer to the same map from then on.
            if (C_PlayerData.Maze.IsNewMaze == false)
            {
                _InstanceMaze = C_PlayerData.Maze.mazeMapData;
                Debug.Log("游戏初始种子=" + C_PlayerData.Hero.heroSaveData.m_IniSeed + " 读取迷宫地图 IniSeed={" + _InstanceMaze.IniSeed + "}  Map ={" + _InstanceMaze.MapId + "}");
            }
            else
            {
                // The seed is set first. The grid positions are then built before IniMazeAreaMap
                // fills in the areas for mapId, and the finished map is saved right away.
                _InstanceMaze.IniSeed = seed;
                _InstanceMaze.IniArrayMazeMap();//初始化格子位置
                _InstanceMaze.IniMazeAreaMap(mapId);
                C_PlayerData.Maze.SaveMazeData(_InstanceMaze);
                Debug.Log("游戏初始种子=" + C_PlayerData.Hero.heroSaveData.m_IniSeed + " 新迷宫 IniSeed={" + _InstanceMaze.IniSeed + "} Map ={" + _InstanceMaze.MapId + "}");
            }
            // Both branches end here, so the UI always gets the current map, whether it was loaded
            // or new.
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("MazeIni", _InstanceMaze));
        }
        //层级关卡转换
        void LevelArea()
        {
            // Clearing the pending award area keeps Start from reopening the treasure form on the
            // next floor. Every save store is written before scene 3 is loaded.
            C_PlayerData.Maze.mazeMapData.GetAwardArea = null;
            C_PlayerData.Maze.SaveMazeData();
            C_PlayerData.Hero.SaveHeroSaveData(true);
            C_PlayerData.Desk.SaveCardsDeskData();
            C_PlayerData.Trea.SaveTreaDeskData();
            C_PlayerData.Play.SavePlayData();
            C_Scene.LoadScene(3);
        }
        //改变HP
        void ChangeHp(int DatHp)
        {
            // The HP result is clamped to the range 1 to max, so damage can never bring it below
            // 1. For example, hp 10, max 50 and delta -30 give -20, which becomes 1.
            C_PlayerData.Hero.heroSaveData.m_HeroHp += DatHp;
            if (C_PlayerData.Hero.heroSaveData.m_HeroHp > C_PlayerData.Hero.heroSaveData.m_HeroHpMax)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp = C_PlayerData.Hero.heroSaveData.m_HeroHpMax;
            }
            if (C_PlayerData.Hero.heroSaveData.m_HeroHp <= 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp = 1;
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("HpUpData", 0));
            Debug.Log("m_HeroHp=" + C_PlayerData.Hero.heroSaveData.m_HeroHp + " m_HeroHpMax=" + C_PlayerData.Hero.heroSaveData.m_HeroHpMax);
        }
        //改变最大HP
        void ChangeMaxHp(int DatHpMax)
        {
            // Raising max HP also heals by the same amount, while lowering it only pulls HP down
            // to the new max. For example, 40/50 with +10 becomes 50/60, and 40/50 with -20
            // becomes 30/30.
            C_PlayerData.Hero.heroSaveData.m_HeroHpMax += DatHpMax;
            if (DatHpMax > 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp += DatHpMax;
            }
            if (C_PlayerData.Hero.heroSaveData.m_HeroHp > C_PlayerData.Hero.heroSaveData.m_HeroHpMax)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp = C_PlayerData.Hero.heroSaveData.m_HeroHpMax;
            }
            // HP is clamped to max before max is floored. So max -5 first drags HP to -5, then HP
            // becomes 1 and max becomes 1.
            if (C_PlayerData.Hero.heroSaveData.m_HeroHp <= 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp = 1;
            }
            if (C_PlayerData.Hero.heroSaveData.m_HeroHpMax <= 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHpMax = 1;
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("HpUpData", 0));
            Debug.Log("m_HeroHp=" + C_PlayerData.Hero.heroSaveData.m_HeroHp + " m_HeroHpMax=" + C_PlayerData.Hero.heroSaveData.m_HeroHpMax);
        }
        //改变GOLD
        void ChangeGold(int DatGold)
        {
            // A result of zero or less stores 0. For example, 30 gold with a delta of -50 ends at
            // 0.
            if (C_PlayerData.Hero.heroSaveData.m_HeroGold + DatGold > 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroGold += DatGold;
            }
            else
            {
                C_PlayerData.Hero.heroSaveData.m_HeroGold = 0;
            }
            // Only gains count toward the lifetime and per-game gold totals, and the per-game
            // total feeds achievement check 1. Spending never lowers either total.
            if (DatGold > 0)
            {
                C_PlayerData.Hero.heroSaveData.m_SumGold += DatGold;
                C_PlayerData.Play.playSaveData.GameSumGold += DatGold;
                C_PlayerData.Play.TryAchieve(1, C_PlayerData.Play.playSaveData.GameSumGold);
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GoldUpData", 0));
            Debug.Log("m_HeroGold=" + C_PlayerData.Hero.heroSaveData.m_HeroGold);
        }
        //改变GOLD_R
        void ChangeGold_R(int DatGold)
        {
            // Gold_R uses the same floor-at-zero rule as hero gold and triggers the same
            // "GoldUpData" refresh.
            if (C_PlayerData.Play.playSaveData.Gold_R + DatGold > 0)
            {
                C_PlayerData.Play.playSaveData.Gold_R += DatGold;
            }
            else
            {
                C_PlayerData.Play.playSaveData.Gold_R = 0;
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GoldUpData", 0));
            Debug.Log("m_HeroGold=" + C_PlayerData.Hero.heroSaveData.m_HeroGold);
        }
        //改变GOLD_T
        void ChangeGold_T(int DatGold)
        {
            // Talent points use the same floor-at-zero rule. This method also serves treasure
            // trigger type 42.
            if (C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point + DatGold > 0)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point += DatGold;
            }
            else
            {
                C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point = 0;
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Talent_Point_UpData", 0));
        }
        //休息恢复
        void Rest(int hp)
        {
            float restRate;
            // A value of 0 means the default rate, which is 30% of max HP at hero level 1 or above
            // and 60% below it. Any other value is a percentage, so 50 gives 0.5.
            if (hp == 0)
            {
                if (C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= 1)
                {
                    restRate = 0.3f;
                }
                else
                {
                    restRate = 0.6f;
                }
            }
            else
            {
                restRate = hp / 100.0f;
            }
            // The healed amount is truncated toward zero. For example, max 75 at 0.3 gives 22.5,
            // which becomes 22. Only the upper bound is clamped here.
            C_PlayerData.Hero.heroSaveData.m_HeroHp += (int)((C_PlayerData.Hero.heroSaveData.m_HeroHpMax) * restRate);
            if (C_PlayerData.Hero.heroSaveData.m_HeroHp > C_PlayerData.Hero.heroSaveData.m_HeroHpMax)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroHp = C_PlayerData.Hero.heroSaveData.m_HeroHpMax;
            }
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("HpUpData", 0));
            Debug.Log("m_HeroHp=" + C_PlayerData.Hero.heroSaveData.m_HeroHp + " m_HeroHpMax=" + C_PlayerData.Hero.heroSaveData.m_HeroHpMax);
        }
        ///卡牌升级
        void UpCard(CardData carddata)
        {
            // A new CardData replaces the deck entry under the same CardId, with the config id
            // moved up by Card_Up_Change. Frist is copied across.
            CardData NewcarDat = new CardData();
            NewcarDat.CardCfgId = carddata.CardCfgId + ConstPro.Card_Up_Change;//升级方式相当于+2
            NewcarDat.CardId = carddata.CardId;
            NewcarDat.Frist = carddata.Frist;
            // Bless is advanced by the same offset only when it is positive. Otherwise it is kept
            // as it was.
            if (carddata.Bless > 0)
            {
                NewcarDat.Bless = carddata.Bless + ConstPro.Card_Up_Change;
            }
            else
            {
                NewcarDat.Bless = carddata.Bless;
            }
            C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId] = NewcarDat;
            Debug.Log("CardUp=" + C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId].CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", NewcarDat));
        }
        ///全体卡牌升级
        void UpAllCard(int id)
        {
            // The keys are copied into a list first, so the loop can overwrite dictionary entries
            // without enumerating the collection it changes.
            List<int> KeyList = new List<int>(C_PlayerData.Desk.Dic_CardsDeskData.Keys);
            for (int i = 0; i < KeyList.Count; i++)
            {
                // An id of 0 selects every card. Any other id selects cards at that config id or
                // at id + Card_Up_Change, which means a card already upgraded once from id is
                // upgraded again.
                if (id == 0
                    || C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardCfgId == id
                    || C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardCfgId == id + ConstPro.Card_Up_Change
                    )
                {
                    // Cards whose config has UpCard equal to 1 are skipped. Unlike UpCard, this
                    // path advances only CardCfgId and leaves Bless unchanged.
                    if (C_CfgData.DataCfg_Card[C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardCfgId].UpCard != 1)
                    {
                        CardData _carddata = C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]];
                        _carddata.CardCfgId += ConstPro.Card_Up_Change;//升级方式相当于+2                  
                        C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]] = _carddata;//赋值后才能改变
                        C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", _carddata));
                    }
                }
            }
        }
        ///全体卡牌改变
        void ChangeAllCard(int id)
        {
            // Selection works as in UpAllCard, but each matching card is replaced by a new card
            // from the current area's pool.
            List<int> KeyList = new List<int>(C_PlayerData.Desk.Dic_CardsDeskData.Keys);
            for (int i = 0; i < KeyList.Count; i++)
            {
                if (id == 0
                    || C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardCfgId == id
                    || C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardCfgId == id + ConstPro.Card_Up_Change
                    )
                {
                    // GetAreaAward is called once for each matching card, and the replacement
                    // keeps the old CardId so the deck key stays the same.
                    CardData _carddata = _InstanceMaze.GetAreaAward(C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId, 1, 0, false).Cards[0];//消耗1不能重复
                    _carddata.CardId = C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]].CardId;
                    C_PlayerData.Desk.Dic_CardsDeskData[KeyList[i]] = _carddata;//赋值后才能改变
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardChange", _carddata));
                }
            }
        }
        ///改变基础卡牌
        void ChangeBaseCard(int id)
        {
            // Unknown config ids are only logged, so m_BaseCard never holds an id that is missing
            // from DataCfg_Card.
            if (C_CfgData.DataCfg_Card.ContainsKey(id))
            {
                Debug.Log("ChangeBaseCard");
                C_PlayerData.Hero.heroSaveData.m_BaseCard = id;
                // This CardData exists only to show the new base card. It is not added to the
                // deck.
                CardData carddata = new CardData();
                carddata.CardCfgId = id;
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", carddata));
            }
            else
            {
                Debug.Log("基础卡牌改变错误id="+id);
            }

        }
        ///进入其他区域
        void IntoOtherArea(int id)
        {
            // The placeholder area carries only AreaId. It is stored as GetAwardArea, which Start
            // checks to open the treasure form, and the battle is entered with team 0.
            MazeArea mazeArea = new MazeArea();
            mazeArea.AreaId = id;
            _InstanceMaze.GetAwardArea = mazeArea;
            _InstanceMaze.IntoBattleArea(id, 0);
            C_Scene.LoadScene(4);
        }
        ///进入竞技场
        void IntoArena(PlayerRankData playerRankData)
        {
            MazeArea mazeArea = new MazeArea();
            // The arena always records the fixed area id 999 as its award area before IntoArena
            // takes the rank opponent data.
            mazeArea.AreaId = 999;
            _InstanceMaze.GetAwardArea = mazeArea;
            _InstanceMaze.IntoArena(playerRankData);
            C_Scene.LoadScene(4);
        }
        ///获取卡牌
        void GetCard(int id)
        {
            CardData carddata = new CardData();
            // The id encodes the card source. 0 draws from the current area's pool, -1 to -9 draw
            // from area -id, -10 and below pick at random from setting -id's ValArray, and
            // positive values are exact config ids.
            if (id == 0)//随机
            {
                carddata = _InstanceMaze.GetAreaAward(C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId, 1, 0, false).Cards[0];
            }
            else if (id > -10 && id < 0)//领域索引配置
            {
                // For example, id -3 draws from area 3. In the pool branches the CardId is used as
                // the reward returns it, and m_CardCreatId is not touched.
                carddata = _InstanceMaze.GetAreaAward(-id, 1, 0, false).Cards[0];
            }
            else if (id < 0)//自定义配置索引
            {
                // For example, id -12 picks a seeded random config id from
                // DataCfg_Setting[12].ValArray. A new CardId is then taken by post-incrementing
                // m_CardCreatId.
                carddata.CardCfgId = C_RandSeed.RandUesSeedArray<int>(C_CfgData.DataCfg_Setting[-id].ValArray);
                carddata.CardId = C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
            }
            else//指定
            {
                carddata.CardCfgId = id;
                carddata.CardId = C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
            }
            // Dictionary.Add throws if the CardId is already present. A new card also counts
            // toward GameSumCard and achievement check 2.
            C_PlayerData.Desk.Dic_CardsDeskData.Add(carddata.CardId, carddata);
            Debug.Log("GetCard=" + carddata.CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", carddata));
            C_PlayerData.Play.playSaveData.GameSumCard++;
            C_PlayerData.Play.TryAchieve(2, C_PlayerData.Play.playSaveData.GameSumCard);
        }
        ///购买卡牌
        void BuyCard(CardData carddata)
        {
            // When gold is below the config price, nothing happens. Otherwise gold is deducted
            // directly, without ChangeGold's floor or totals, and the caller's CardId becomes the
            // deck key.
            if (C_PlayerData.Hero.heroSaveData.m_HeroGold >= C_CfgData.DataCfg_Card[carddata.CardCfgId].Price)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroGold -= C_CfgData.DataCfg_Card[carddata.CardCfgId].Price;
                C_PlayerData.Desk.Dic_CardsDeskData.Add(carddata.CardId, carddata);
                Debug.Log("GetCard=" + carddata.CardCfgId);
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", carddata));
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GoldUpData", 0));
                C_PlayerData.Play.playSaveData.GameSumCard++;
                C_PlayerData.Play.TryAchieve(2, C_PlayerData.Play.playSaveData.GameSumCard);
            }
        }
        ///移除卡牌
        void RemoveCard(CardData carddata)
        {
            // Removing is keyed by CardId, so a card that is not in the deck is simply not found.
            // The "CardRemove" message is sent either way.
            C_PlayerData.Desk.Dic_CardsDeskData.Remove(carddata.CardId);
            Debug.Log("CardRemove=" + carddata.CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardRemove", carddata));
        }
        ///改变卡牌
        void ChangeCard(CardData carddata)
        {
            // The replacement always comes from area id 4, not from NowIntoArea as in
            // ChangeAllCard. It keeps the original CardId.
            CardData NewcarDat = _InstanceMaze.GetAreaAward(4, 1, 0, false).Cards[0];
            NewcarDat.CardId = carddata.CardId;
            C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId] = NewcarDat;
            Debug.Log("ChangeCard=" + NewcarDat.CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardChange", NewcarDat));
        }
        ///特殊化卡牌
        void FristCard(CardData carddata, int FristType)
        {
            // The card is rebuilt with the new Frist, while config id, CardId and Bless are
            // carried over.
            CardData carDat = new CardData();
            carDat.CardCfgId = carddata.CardCfgId;
            carDat.Frist = FristType;
            carDat.CardId = carddata.CardId;
            carDat.Bless = carddata.Bless;
            C_PlayerData.Desk.Dic_CardsDeskData[carDat.CardId] = carDat;
            Debug.Log("CardFrist=" + FristType + "  " + carDat.CardId + "  " + carDat.CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardFrist", carDat));
        }
        ///复制卡牌
        void CopyCard(CardData carddata)
        {
            CardData carDat = new CardData();           
            Debug.Log(carddata.CardId);
            // The copy gets a fresh id from m_CardCreatId. Its config id, Frist and Bless are read
            // from the deck entry, not from the passed object, so the source CardId must already
            // be in the deck.
            carDat.CardId = C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
            carDat.CardCfgId = C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId].CardCfgId;
            carDat.Frist = C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId].Frist;
            carDat.Bless = C_PlayerData.Desk.Dic_CardsDeskData[carddata.CardId].Bless;
            C_PlayerData.Desk.Dic_CardsDeskData.Add(carDat.CardId, carDat);
            Debug.Log("CardCopy=" + carDat.CardId + "  " + carDat.CardCfgId);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAward", carDat));
        }
        ///购买宝物
        void BuyTrea(int id)
        {
            // A purchase needs gold at least equal to the treasure price. The price is deducted
            // before GetTrea applies the treasure's effects, and the gold refresh is sent last.
            if (C_PlayerData.Hero.heroSaveData.m_HeroGold >= C_CfgData.DataCfg_Treasure[id].Price)
            {
                C_PlayerData.Hero.heroSaveData.m_HeroGold -= C_CfgData.DataCfg_Treasure[id].Price;
                GetTrea(id);
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GoldUpData", 0));
            }
        }
        ///获取宝物
        void GetTrea(int Id)
        {
            // An Id of 0 draws one treasure from the current area's pool, and the resolved id is
            // used for everything after this.
            if (Id == 0)//随机
            {
                Id = _InstanceMaze.GetAreaAward(C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId, 0, 1, false).Treasure[0];
            }
            // Owning the same treasure again raises its count, and its attribute bonuses and
            // trigger are applied again.
            if (C_PlayerData.Trea.Dic_TreasureDeskData.ContainsKey(Id) == true)
            {
                C_PlayerData.Trea.Dic_TreasureDeskData[Id]++;
            }
            else
            {
                C_PlayerData.Trea.Dic_TreasureDeskData.Add(Id, 1);
            }
            //属性改变
            for (int i = 0; i < C_CfgData.DataCfg_Treasure[Id].AttType.Length; i++)
            {
                if (C_CfgData.DataCfg_Treasure[Id].AttType[i] != 0)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt)C_CfgData.DataCfg_Treasure[Id].AttType[i]] += C_CfgData.DataCfg_Treasure[Id].AttVal[i];
                }
            }
            //属性改变
            for (int i = 0; i < C_CfgData.DataCfg_Treasure[Id].BattleAttType.Length; i++)
            {
                if (C_CfgData.DataCfg_Treasure[Id].BattleAttType[i] != 0)
                {
                    C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[(Enum_HeroBattleAtt)C_CfgData.DataCfg_Treasure[Id].BattleAttType[i]] += C_CfgData.DataCfg_Treasure[Id].BattleAttVal[i];
                }
            }
            //触发效果处理
            if (C_CfgData.DataCfg_Treasure[Id].TriggerType > 0)
            {
                // Trigger types 1 to 9 open the card desk form with a mode key. The mapping is 1
                // to "5", 2 to "6", 3 to "7", 4 to "8", 5 to "2", 6 to "0", 7 to "1", 8 to "3" and
                // 9 to "4". Type 10 opens the form but sends nothing.
                if (C_CfgData.DataCfg_Treasure[Id].TriggerType <= 10)
                {
                    C_UI.ShowUIForms("UIMaze_CardUpDesk");
                    switch (C_CfgData.DataCfg_Treasure[Id].TriggerType)
                    {
                        case 1: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 5, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 2: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 6, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 3: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 7, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 4: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 8, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 5: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 2, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 6: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 0, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 7: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 1, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 8: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 3, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        case 9: C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("" + 4, C_CfgData.DataCfg_Treasure[Id].TriggerVal)); break;
                        default:
                            break;
                    }
                }
                else if (C_CfgData.DataCfg_Treasure[Id].TriggerType <= 20)
                {//随机升级N张卡牌
                    // Types 11 to 20 run RandUpCard TriggerVal times with type TriggerType - 10.
                    // For example, type 12 with value 3 makes three upgrades limited to card type
                    // 2.
                    for (int i = 0; i < C_CfgData.DataCfg_Treasure[Id].TriggerVal; i++)
                    {
                        RandUpCard(C_CfgData.DataCfg_Treasure[Id].TriggerType - 10);
                    }
                }
                else if (C_CfgData.DataCfg_Treasure[Id].TriggerType <= 30)
                {//随机获得N张卡牌
                    for (int i = 0; i < C_CfgData.DataCfg_Treasure[Id].TriggerVal; i++)
                    {
                        // Types 21 to 30 map to GetCard(20 - TriggerType). Type 23 gives -3, which
                        // draws from area 3, but type 30 gives -10, which instead picks from
                        // setting table entry 10.
                        GetCard(-C_CfgData.DataCfg_Treasure[Id].TriggerType + 20);
                    }
                }
                else if (C_CfgData.DataCfg_Treasure[Id].TriggerType == 40)
                {//基础卡牌改变
                    // TriggerVal selects a setting entry, and a seeded random id from its ValArray
                    // becomes the base card if it exists in the card config. Types 31 to 39 and
                    // any type above 42 have no trigger effect.
                    int[] BaseIntArray = C_CfgData.DataCfg_Setting[C_CfgData.DataCfg_Treasure[Id].TriggerVal].ValArray;
                    int BaseId = C_RandSeed.RandUesSeedArray<int>(BaseIntArray);
                    ChangeBaseCard(BaseId);
                    Debug.Log("ChangeBaseCard");
                }
                else if (C_CfgData.DataCfg_Treasure[Id].TriggerType == 41)
                {//卡牌全体进化
                    UpAllCard(C_CfgData.DataCfg_Treasure[Id].TriggerVal);
                }
                else if (C_CfgData.DataCfg_Treasure[Id].TriggerType == 42)
                {//天赋点增多
                    ChangeGold_T(C_CfgData.DataCfg_Treasure[Id].TriggerVal);
                }
            }
            Debug.Log("Trea=" + Id);
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("TreaAward", Id));
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("AttUpData", 0));
            // Each treasure gained counts toward GameSumTrea and achievement check 3, including
            // repeat copies.
            C_PlayerData.Play.playSaveData.GameSumTrea++;
            C_PlayerData.Play.TryAchieve(3, C_PlayerData.Play.playSaveData.GameSumTrea);
        }
        ///随机升级卡牌
        void RandUpCard(int type)
        {
            // Eligible cards are deck entries whose config UpCard is not 1 and whose config Type
            // matches, where type 0 accepts any type.
            List<int> upCard = new List<int>();
            foreach (KeyValuePair<int, CardData> kvp in C_PlayerData.Desk.Dic_CardsDeskData)
            {
                if (C_CfgData.DataCfg_Card[kvp.Value.CardCfgId].UpCard != 1)
                {
                    if (type == 0 || (C_CfgData.DataCfg_Card[kvp.Value.CardCfgId].Type == type))
                    {
                        upCard.Add(kvp.Key);
                    }
                }
            }
            // With no eligible card, the call does nothing.
            if (upCard.Count == 0)
            {
                return;
            }
            // The pick uses the seeded random helper, and eligibility is rebuilt on every call, so
            // repeated calls may upgrade the same card again if its new config is still
            // upgradable.
            int cardKey = C_RandSeed.RandUesSeedList<int>(upCard);
            UpCard(C_PlayerData.Desk.Dic_CardsDeskData[cardKey]);
        }
    }
}
