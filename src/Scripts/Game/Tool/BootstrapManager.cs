/*
 * Runs one card battle scene. It builds fresh battle state and queues both sides' opening units,
 * then turns messages from Game.C_MsgEvent into queued spawns, effects, camera shakes and battle
 * events, and finally settles the outcome. Work is handed off by appending to the lists of the
 * four spawn and event data objects assigned in the Inspector, or by raising ShakeCameraData's
 * counter; this class never instantiates units itself. Awake registers the listeners, Start
 * creates Game.C_TempData.Battle and the opening units, and Update drives the draw and AI timers
 * until Pause is set. A battle ends by returning to the map scene, through GameEnd for a run, or
 * through ArenaEnd, chosen by the level config's Layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// Side values (Carp) seen here are 1, -1 and 0. Lookups into List_Player go through
    /// Mathf.Max(Carp, 0) or a Carp == 1 test, so side 1 reads index 1 and both -1 and 0 read index
    /// 0.
    /// </summary>
    public class BootstrapManager : MonoBehaviour
    {
        /// <summary>
        /// Shared spawn queue: every card entity, bullet, pet, wall and treasure effect created in
        /// this class becomes a UnitIniData appended to List_UnitSpawn.
        /// </summary>
        public UnitSpawnData UnitSpawnData;
        public EffectSpawnData EffectSpawnData;
        /// <summary>
        /// Queued battle events, grouped by event type through AddEven.
        /// </summary>
        public EvenTriggerData EvenTriggerData;
        /// <summary>
        /// Shake requests only add to Num while it is 3 or less; see the Camera and GameEnd
        /// listeners.
        /// </summary>
        public ShakeCameraData ShakeCameraData;
        /// <summary>
        /// Receives cards from the AutoUesCard message only; nothing else in this class touches it.
        /// </summary>
        public UesCardSpawnData UesCardSpawnData;

        /// <summary>
        /// Seconds left until the next draw event. It starts full, so the first draw comes after 10
        /// unpaused seconds.
        /// </summary>
        private float cardDrawTime = 10f;
        /// <summary>
        /// Countdown that raises Battle.AiPlayCard once per unpaused second.
        /// </summary>
        private float AiPlayCardTime = 1f;

        /// <summary>
        /// Filled by IniArenaData or IniBattleData in Start, then read by ShowAllBattleUnit,
        /// BattleEnd and TreaTeamsEntityShow for its teams, walls, pets and BattleId.
        /// </summary>
        private BattleIniData _InstanceBattle = new BattleIniData();

        /// <summary>
        /// Unity calls Awake before Start, so every listener is already registered when this
        /// replaces the battle state and queues the opening units.
        /// </summary>
        private void Start()
        {
            // A new Battle for each scene with exactly two players: index 0 serves sides -1 and 0,
            // and index 1 serves side 1.
            Game.C_TempData.Battle = new Battle { List_Player = { new BattlePlayer(), new BattlePlayer() } };
            // The desk, maze and hero records are saved here, before any battle logic has run.
            Game.C_PlayerData.Desk.SaveCardsDeskData();
            Game.C_PlayerData.Maze.SaveMazeData();
            Game.C_PlayerData.Hero.SaveHeroSaveData();
            Debug.Log("当前种子="+ Game.C_RandSeed.Seed + " 战场队伍Id=" + Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam);
            //初始化战场队伍数据  若为竞技场 初始化竞技场队伍
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam == 999)
            {
                // 999 is the NowIntoTeam value that selects the arena setup; TreaArenaEntityShow
                // checks the same value.
                _InstanceBattle.IniArenaData();
            }
            else
            {
                _InstanceBattle.IniBattleData();
            }
            
            // Must follow the init call above, because it reads the teams, walls and pets that
            // call filled in.
            ShowAllBattleUnit();
            // Event type 1 is queued once, after all opening spawns are already in the queue.
            AddEven(new EvenData(1));        
        }

        //事件监听注册
        private void Awake()
        {
            // Win always goes through BattleEnd with a 1 second delay. Lose picks ArenaEnd when
            // the current map's Layer is above 3 and GameEnd otherwise. BattleEnd and the GameEnd
            // listener split on Layer in the same way.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (KeyValuesUpdate p) =>
            {
                if (p.Key == "Win")
                {
                    BattleEnd(1f);
                }
                if (p.Key == "Lose")
                {
                    if (Game.C_CfgData.DataCfg_Level[Game.C_PlayerData.Maze.mazeMapData.MapId].Layer > 3)
                    {
                        ArenaEnd(false);
                    }
                    else
                    {
                        GameEnd(false);
                    }                
                }
            });
            // A Values of -1 takes the win path: shake, win banner, then BattleEnd after 3
            // seconds. Any other value sets GameEnd so card plays stop. It then either settles the
            // arena at once or opens UIGameEndSelet without settling anything here.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.GameEnd, (KeyValuesUpdate p) =>
            {
                if ((int)p.Values == -1)
                {
                    // Shake gate: while Num is 3 or less, a bump of 90 at Level 2 is added, e.g.
                    // Num 2 becomes 92. Above 3 the request is dropped and the level is left
                    // alone.
                    if (ShakeCameraData.Num <= 3)
                    {
                        ShakeCameraData.Num += 90;
                        ShakeCameraData.Level = 2;
                    }               
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleWin, new KeyValuesUpdate("WinShow", 0));
                    BattleEnd(3f);
                }
                else
                {
                    Game.C_TempData.Battle.GameEnd = true;
                    if (Game.C_CfgData.DataCfg_Level[Game.C_PlayerData.Maze.mazeMapData.MapId].Layer > 3)
                    {
                        ArenaEnd(false);
                    }
                    else
                    {
                        Game.C_UI.ShowUIForms("UIGameEndSelet");
                    }
                }                    
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Player, (KeyValuesUpdate p) =>
            {
                // Once GameEnd is set, card, discard and pet plays are ignored, so nothing is
                // spent or spawned after the outcome is decided.
                if (Game.C_TempData.Battle.GameEnd) return;
                if (p.Key == "CastSkill")
                {
                    UesCard((BattleCardIniData)p.Values);
                }
                if (p.Key == "DiscardCard")
                {
                    DiscardCard((BattleCardIniData)p.Values);
                }
                if (p.Key == "UesPetCard")
                {
                    // Mode 1 plays the regular pet and mode 2 the talent pet; these are the only
                    // modes passed to UesPet.
                    UesPet((int)p.Values, 1);
                }
                if (p.Key == "UesTalent_PetCard")
                {
                    UesPet((int)p.Values, 2);
                }
            });
            // Bullets and units share one spawn queue and differ only by message channel.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Bullet, (KeyValuesUpdate p) =>
            {
                if (p.Key == "CreateBullet")
                {
                    UnitSpawnData.List_UnitSpawn.Add((UnitIniData)p.Values);
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Unit, (KeyValuesUpdate p) =>
            {
                if (p.Key == "CreateUnit")
                {
                    UnitSpawnData.List_UnitSpawn.Add((UnitIniData)p.Values);
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Camera, (KeyValuesUpdate p) => {
                if (p.Key == "ShakeCamera")
                {
                    // Same gate as the win shake, but each accepted request adds 10 and takes its
                    // level from the message. E.g. Num 0 becomes 10, and later requests are
                    // dropped until Num is 3 or less again.
                    if (ShakeCameraData.Num <= 3)
                    {
                        ShakeCameraData.Num += 10;
                        ShakeCameraData.Level = (int)p.Values;
                    }
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Effect, (KeyValuesUpdate p) => {
                // Every Effect message is queued without checking its key.
                EffectSpawnData.List_EffectSpawn.Add((EffectIniData)p.Values);           
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.AutoUesCard, (KeyValuesUpdate p) =>
            {
                var data = (BattleCardIniData)p.Values;
                // Cards arriving here are only queued. The cost, hand and counter bookkeeping in
                // UesCard does not run for them.
                UesCardSpawnData.List_UseCardSpawn.Add(data);
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.BattleEven, (KeyValuesUpdate p) => {
                var data = (EvenData)p.Values;
                // Lets other components add events through the same type-grouped queue this class
                // uses.
                AddEven(data);
            });

        }

        #region 每帧更新
        void Update()
        {
            float time = Time.deltaTime;
            // Pause freezes both timers, because the early return comes before either countdown
            // changes.
            if (Game.C_TempData.Battle.Pause) return;
            cardDrawTime -= time;
            AiPlayCardTime -= time;
            // The AI flag is only ever set true here. Resetting to 1 rather than adding discards
            // any overshoot, giving at most one signal per frame.
            if (AiPlayCardTime <= 0)
            {
                Game.C_TempData.Battle.AiPlayCard = true;
                AiPlayCardTime = 1f;
            }
            // Progress toward the next draw, as 0 to 1. With 7.5 seconds left, (10 - 7.5) / 10 =
            // 0.25. On the frame the timer runs out, the value can slightly exceed 1 before the
            // reset below.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.DrawCardTime, new KeyValuesUpdate("DrawCardTime", (10 - cardDrawTime) / 10));
            if (cardDrawTime <= 0)
            {
                // Event type 2 is queued each time the timer reaches zero. Resetting to 10 yields
                // one event per expiry, even after a long frame.
                AddEven(new EvenData(2));
                cardDrawTime = 10f;
            }
        }
        #endregion
        #region 战场事件处理
        /// <summary>
        /// Spawns a played card's entities. Unless the card has Trigger set, it also books the play
        /// for its side: event, used pile, mana, hand, counters and UI.
        /// </summary>
        private void UesCard(BattleCardIniData skillData)
        {
            var cardCfg = Game.C_CfgData.DataCfg_Card[skillData.CfgId];
            var entityIds = new List<int>();
            // Zero entries in Entity are empty slots and are skipped. The same rule holds for
            // every entity array in this class except the team treasures.
            for (int i = 0; i < cardCfg.Entity.Length; i++)
            {
                if (cardCfg.Entity[i] != 0)
                {
                    entityIds.Add(cardCfg.Entity[i]);
                }
            }
            // A positive Bless is itself a card id, and its entities spawn alongside the card's
            // own. E.g. Entity {5, 0} plus a bless card with {8} queues units 5 and 8.
            if (skillData.Bless > 0)
            {
                var blessCard = Game.C_CfgData.DataCfg_Card[skillData.Bless];
                for (int i = 0; i < blessCard.Entity.Length; i++)
                {
                    if (blessCard.Entity[i] != 0)
                    {
                        entityIds.Add(blessCard.Entity[i]);
                    }
                }
            }
            if (entityIds.Count != 0)
            {
                for (int i = 0; i < entityIds.Count; i++)
                {
                    // Each spawned entity gets the card's attack and health bonus, position and
                    // side. AddHpMax is set from AddHp.
                    UnitIniData data = new UnitIniData();
                    data.AddAttack = skillData.AddAttack;
                    data.AddHp = skillData.AddHp;
                    data.AddHpMax = skillData.AddHp;
                    data.NoTargetAttack = true;
                    data.pos = skillData.pos;
                    data.UnitId_Cfg = entityIds[i];
                    data.Carp = skillData.Carp;
                    data.UnitBattle = Enum_UnitBattle.Attack;
                    data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    data.World = true;
                    // Frist adds one bonus to every unit of this play. Where Type matters, Type 1
                    // gets the larger value, e.g. case 2 gives AddSteal 100 for Type 1 and 20
                    // otherwise. Values with no case, such as 1 or 9, add nothing.
                    switch (skillData.Frist)
                    {
                        case 1:
                            break;
                        case 2:
                            if (skillData.Type == 1)
                            {
                                data.AddSteal = 100;
                            }
                            else
                            {
                                data.AddSteal = 20;
                            }
                            break;
                        case 3:
                            data.AddAmmo = 1;
                            break;
                        case 4:
                            data.AddCrit = 40;
                            break;
                        case 5:
                            data.AddTime = 100;
                            break;
                        case 6:
                            if (skillData.Type == 1)
                            {
                                data.Add_Effect_Rand.Add(2, 100);
                            }
                            else
                            {
                                data.Add_Effect_Rand.Add(2, 20);
                            }
                            break;
                        case 7:
                            if (skillData.Type == 1)
                            {
                                data.Add_Effect_Rand.Add(1, 100);
                            }
                            else
                            {
                                data.Add_Effect_Rand.Add(1, 20);
                            }
                            break;
                        case 8:
                            if (skillData.Type == 1)
                            {
                                data.Add_Effect_Rand.Add(3, 25);
                            }
                            else
                            {
                                data.Add_Effect_Rand.Add(3, 5);
                            }
                            break;
                        case 10:
                            // Cases 10 to 20 read ValArray[Frist - 10] of setting 20000, e.g.
                            // Frist 12 reads index 2. That setting needs at least 11 values for
                            // case 20.
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[0];
                            break;
                        case 11:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[1];
                            break;
                        case 12:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[2];
                            break;
                        case 13:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[3];
                            break;
                        case 14:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[4];
                            break;
                        case 15:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[5];
                            break;
                        case 16:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[6];
                            break;
                        case 17:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[7];
                            break;
                        case 18:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[8];
                            break;
                        case 19:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[9];
                            break;
                        case 20:
                            data.AddUnitSub = Game.C_CfgData.DataCfg_Setting[20000].ValArray[10];
                            break;
                    }
                    UnitSpawnData.List_UnitSpawn.Add(data);
                }
            }
            // Maps side -1 to index 0 for List_Player lookups; the raw Carp is still what goes
            // into events and messages.
            int theCarp = Mathf.Max(skillData.Carp, 0);
            //特殊卡牌无法生成事件 排除特定id 
            if (!skillData.Trigger)
            {
                // Reached only for cards without Trigger; triggered cards stop after their units
                // are queued. A card whose config has a non-zero Nothingness skips event 6 but
                // still pays and leaves the hand.
                if (Game.C_CfgData.DataCfg_Card[skillData.CfgId].Nothingness == 0)
                {
                    var even = new EvenData(6);
                    even._Carp = skillData.Carp;
                    even._UnitType = (Enum_UnitType)cardCfg.Type;
                    even._UnitClass = cardCfg.Class;
                    even._CfgId = cardCfg.Id;
                    even._CardIniData = skillData;
                    AddEven(even);
                }      
                var copyData = skillData.CopyData(skillData.Carp);
                // Side 1 files into player 1's used pile and every other side into player 0's,
                // matching theCarp.
                if (skillData.Carp == 1)
                {
                    Game.C_TempData.Battle.List_Player[1].M_List_Cards_Ues.Add(copyData);
                }
                else
                {
                    Game.C_TempData.Battle.List_Player[0].M_List_Cards_Ues.Add(copyData);  
                }
                var card = Game.C_CfgData.DataCfg_Card[skillData.CfgId];
                int baseCost = 0;
                int baseCurse = 0;
                int allCost = 0;
                // Tools.CardCost returns two parts at [0] and [1]. Their sum is clamped at zero,
                // so a negative total costs nothing rather than adding mana, e.g. 3 + (-5) spends
                // 0.
                var res = Tools.CardCost(theCarp, card, skillData.Bless, skillData.Frist,skillData.AddCost);
                baseCost = res[0];
                baseCurse = res[1];
                allCost = Mathf.Max(baseCost + baseCurse, 0);
                Game.C_TempData.Battle.List_Player[theCarp].M_Mana -= allCost;
                // Removal is by UId, so the hand check below sees the hand after this card has
                // left it.
                Game.C_TempData.Battle.List_Player[theCarp].Cards_Hand_Uid_Remove(skillData.UId);
                // Side 1 sends only the UId under UseCard; other sides send the whole card under
                // AIUseCard.
                if (skillData.Carp == 1)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("UseCard", skillData.UId));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("AIUseCard", skillData));
                }
                // Event type 11 is queued when this play emptied the hand.
                if (Game.C_TempData.Battle.List_Player[theCarp].M_List_Cards_Hand.Count == 0)
                {
                    var EvenHandEmpty = new EvenData(11);
                    EvenHandEmpty._Carp = skillData.Carp;
                    AddEven(EvenHandEmpty);
                }
                
                // M_UesCard counts plays by card Type, which is used directly as an index. Index 5
                // counts every play. Index 6 counts plays of a non-zero card class other than the
                // player's M_Class, e.g. class 2 played by a class 3 player. Class 0 never counts
                // there.
                Game.C_TempData.Battle.List_Player[theCarp].M_UesCard[skillData.Type] += 1;
                Game.C_TempData.Battle.List_Player[theCarp].M_UesCard[5] += 1;
                var cardClass = Game.C_CfgData.DataCfg_Card[skillData.CfgId].Class;
                if (cardClass!=0 && cardClass!= Game.C_TempData.Battle.List_Player[theCarp].M_Class)
                {
                    Game.C_TempData.Battle.List_Player[theCarp].M_UesCard[6] += 1;
                }
                // Sent after all counters change, so the UI reads the updated values.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));

            }

        }

        /// <summary>
        /// Mirrors the booking half of UesCard for a discard. It spawns DiscardEntity units, always
        /// queues event 14, files CopyData's result in the discard pile, removes the card from the
        /// hand and reports it. No mana is spent, and no Frist bonus or NoTargetAttack is applied.
        /// </summary>
        private void DiscardCard(BattleCardIniData CardData)
        {
            int theCarp = Mathf.Max(CardData.Carp, 0);
            var cardCfg = Game.C_CfgData.DataCfg_Card[CardData.CfgId];
            var entityIds = new List<int>();
            for (int i = 0; i < cardCfg.DiscardEntity.Length; i++)
            {
                if (cardCfg.DiscardEntity[i] != 0)
                {
                    entityIds.Add(cardCfg.DiscardEntity[i]);
                }
            }
            for (int i = 0; i < entityIds.Count; i++)
            {
                UnitIniData data = new UnitIniData();
                data.AddAttack = CardData.AddAttack;
                data.AddHp = CardData.AddHp;
                data.AddHpMax = CardData.AddHp;
                data.pos = CardData.pos;
                data.UnitId_Cfg = entityIds[i];
                data.Carp = CardData.Carp;
                data.UnitBattle = Enum_UnitBattle.Attack;
                data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                data.World = true;
                UnitSpawnData.List_UnitSpawn.Add(data);
            }
            // Unlike event 6 in UesCard, event 14 has no Trigger or Nothingness exception and sets
            // no _CfgId.
            var even = new EvenData(14);
            even._Carp = CardData.Carp;
            even._UnitType = (Enum_UnitType)Game.C_CfgData.DataCfg_Card[CardData.CfgId].Type;
            even._UnitClass = Game.C_CfgData.DataCfg_Card[CardData.CfgId].Class;
            even._CardIniData = CardData;
            AddEven(even);
            var copyData = CardData.CopyData(CardData.Carp);
            if (CardData.Carp == 1)
            {
                Game.C_TempData.Battle.List_Player[1].M_List_Cards_Discard.Add(copyData);
            }
            else
            {
                Game.C_TempData.Battle.List_Player[0].M_List_Cards_Discard.Add(copyData);
            }
            Game.C_TempData.Battle.List_Player[theCarp].Cards_Hand_Uid_Remove(CardData.UId);
            // Event type 11 again when this discard emptied the hand.
            if (Game.C_TempData.Battle.List_Player[theCarp].M_List_Cards_Hand.Count == 0)
            {
                var EvenHandEmpty = new EvenData(11);
                EvenHandEmpty._Carp = CardData.Carp;
                AddEven(EvenHandEmpty);
            }
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("DiscardCard", CardData));

        }
        //使用宠物
        private void UesPet(int Carp,int mode)
        {
            // Both modes resolve a pet id on the player, read that pet's config, then spawn the
            // entities of the pet's ShowCard card.
            int theCarp = Mathf.Max(Carp, 0);
            int CfgId = Game.C_TempData.Battle.List_Player[theCarp].M_Pet;
            // Mode 2 swaps in M_Talent_Pet and, below, forces Level to 0.
            if(mode == 2)
            {
                CfgId = Game.C_TempData.Battle.List_Player[theCarp].M_Talent_Pet;
            }
            var petData = Game.C_CfgData.DataCfg_Pets[CfgId];
            int CardId = petData.ShowCard;
            var cardCfg = Game.C_CfgData.DataCfg_Card[CardId];
            int Level = Game.C_TempData.Battle.List_Player[theCarp].M_PetLevel;
            if (mode == 2)
            {
                Level = 0;
            }
            var entityIds = new List<int>();
            for (int i = 0; i < cardCfg.Entity.Length; i++)
            {
                if (cardCfg.Entity[i] != 0)
                {
                    entityIds.Add(cardCfg.Entity[i]);
                }
            }
            if (entityIds.Count != 0)
            {
                for (int i = 0; i < entityIds.Count; i++)
                {
                    UnitIniData data = new UnitIniData();
                    data.NoTargetAttack = true;
                    if (Carp==1)
                    {
                        data.pos = new Vector3(0, 0, 2.5f);
                    }
                    else
                    {
                        data.pos = new Vector3(0, 0, 2.5f);
                    }              
                    data.UnitId_Cfg = entityIds[i];
                    data.Carp = Carp;
                    data.UnitBattle = Enum_UnitBattle.Attack;
                    data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    // Bonuses scale linearly with Level, e.g. pet AddAttack 4 at level 3 adds 12.
                    // A talent pet at level 0 gets no bonus.
                    data.AddAttack = petData.AddAttack * Level;
                    data.AddHpMax = petData.AddHp * Level;
                    data.AddHp = petData.AddHp * Level;
                    data.World = true;
                    UnitSpawnData.List_UnitSpawn.Add(data);
                }
            }
            // Mode 1 queues event 17. For side 1 it resets m_PetCoolDown and increments
            // m_SumUesPet, which GameEnd scores under id 2050. For other sides it clears
            // AiPlayPet.
            if(mode==1)
            {
                var even = new EvenData(17);
                even._Carp = Carp;
                AddEven(even);
                if (Carp == 1)
                {
                    Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown = 0;
                    Game.C_PlayerData.Hero.heroSaveData.m_SumUesPet++;
                }
                else
                {
                    Game.C_TempData.Battle.AiPlayPet = false;
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("UesPet", Carp));
            }
            else
            {
                // Mode 2 queues event 22 and clears m_Talent_PetId on the hero save, whatever the
                // side.
                var even = new EvenData(22);
                even._Carp = Carp;
                AddEven(even);
                Game.C_PlayerData.Hero.heroSaveData.m_Talent_PetId = 0;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("Talent_UesPet", Carp));
            }       
        }
        #endregion
        #region 战场相关
        /// <summary>
        /// 显示 对战两方的所有单位/设施
        /// </summary>
        private void ShowAllBattleUnit()
        {
            // Queue order: monster team, monster wall, player team, player wall, then the four
            // pets, each only when its UnitId_Cfg is non-zero, then the extra treasure and talent
            // entities.
            for (int i = 0; i < _InstanceBattle.Teams_Monster.Count; i++)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Teams_Monster[i]);
            }
            UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.WallHp_Monster);
            for (int i = 0; i < _InstanceBattle.Teams_Player.Count; i++)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Teams_Player[i]);
            }
            UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.WallHp_Player);
            if (_InstanceBattle.Pet_Player.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Pet_Player);
            }
            if (_InstanceBattle.Talent_Pet_Player.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Talent_Pet_Player);
            }
            if (_InstanceBattle.Pet_Monster.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Pet_Monster);
            }
            if (_InstanceBattle.Talent_Pet_Monster.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Talent_Pet_Monster);
            }
            // These six calls only append, and each decides from save data whether it adds
            // anything.
            TreaEntityShow();
            TalentEntityShow();
            TreaLevelEntityShow();
            TreaBOSSEntityShow();
            TreaArenaEntityShow();
            TreaTeamsEntityShow();
        }
        /// <summary>
        /// 战斗胜利  显示t秒后退出战斗
        /// </summary>
        /// <param name="time"></param>
        private void BattleEnd(float time)
        {
            // Both flags are set first, so the Player listener and Update stop before any saving
            // starts.
            Game.C_TempData.Battle.GameEnd = true;
            Game.C_TempData.Battle.Pause = true;
            // Player 1's final health and maximum are written into the hero save.
            Game.C_PlayerData.Hero.heroSaveData.m_HeroHp = Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp;
            Game.C_PlayerData.Hero.heroSaveData.m_HeroHpMax = Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.HpMax;
            var MapData = Game.C_CfgData.DataCfg_MazeMap[Game.C_PlayerData.Maze.mazeMapData.MapId];
            var MapCfg = Game.C_CfgData.DataCfg_Level[Game.C_PlayerData.Maze.mazeMapData.MapId];
            Game.C_PlayerData.Play.playSaveData.GameSumBattle++;
            Game.C_PlayerData.Play.TryAchieve(6, Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp);
            Game.C_PlayerData.Play.FristTeam(_InstanceBattle.BattleId);
            // Boss areas also try achievements 7 and 8, the latter with the health lost, HpMax
            // minus Hp, e.g. 100 - 64 = 36.
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Boss)
            {
                Game.C_PlayerData.Play.TryAchieve(7, Game.C_TempData.Battle.List_Player[1].M_ManaMax);
                Game.C_PlayerData.Play.TryAchieve(8, Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.HpMax - 
                    Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp);
            }
            Debug.Log(" NowLayer" + Game.C_PlayerData.Maze.mazeMapData.NowLayer + "  Maplayer" + MapCfg.Layer);
            ////到达关卡最后区域
            if (Game.C_PlayerData.Maze.mazeMapData.NowLayer >= MapData.MapMaxYLayer && MapCfg.Layer >= 3)
            {
                ////胜利游戏
                if (MapCfg.Layer==3)
                {
                    // On the final layer, Layer exactly 3 finishes the run and Layer above 3 goes
                    // to ArenaEnd(true). A Layer below 3 never ends here, even on its last layer;
                    // it takes the map return below.
                    GameEnd(true);
                }
                else
                {
                    ArenaEnd(true);
                }               
            }
            else
            {
                //更新至新区域数据
                if (MapCfg.Layer > 3)
                {
                    // Layers above 3 upload their record before the delayed return to the map.
                    AreaUpData();
                }         
                StartCoroutine(BattleEndWin(time));
            }
        }

        private void AreaUpData()
        {
            // Both callbacks only log the response text, so the upload result never changes what
            // the caller does.
            var succeed = new System.Action<string>((string s) =>
            {
                Debug.Log(s);
            });
            var failed = new System.Action<string>((string s) =>
            {
                Debug.Log(s);
            });
            var upData = new UpRankData();
            // Uses the newest entry of List_LogRecordData, which therefore needs at least one
            // entry. The converted score is then replaced by m_SumFightScore.
            upData.data = Game.C_PlayerData.Logs.List_LogRecordData[Game.C_PlayerData.Logs.List_LogRecordData.Count - 1].ChangeToRankData();
            upData.data.score = Game.C_PlayerData.Hero.heroSaveData.m_SumFightScore;
            Debug.Log(upData.data.score);
            Game.C_Network.RequestPost(upData, succeed, failed);
        }

        /// <summary>
        /// 游戏逻辑结束
        /// </summary>
        private void GameEnd(bool win)
        {
            // Stops play, then builds the score list, grants hero experience, reports the outcome
            // to the UI, and finally saves or deletes the run's data.
            Game.C_TempData.Battle.GameEnd = true;
            Game.C_TempData.Battle.Pause = true;
            Game.C_UI.ShowUIForms("UIGameEnd");
            Game.C_UI.CloseUIForms("UIGameEndSelet");   // the end screen covers the give-up choice and the battle HUD (their give-up would run again)
            Game.C_UI.CloseUIForms("UIBattle_UI");
            var tempScore = new List<ScoreData>();
            int sumArea = 0;
            // sumArea adds every entry of m_FinishAreaCount. The lines below read indexes 1, 2, 3
            // and 7, so that array needs at least 8 entries.
            foreach (var item in Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount)
            {
                sumArea += item;
            }
            tempScore.Add(new ScoreData(2001, sumArea));
            tempScore.Add(new ScoreData(2002, Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[1]));
            tempScore.Add(new ScoreData(2003, Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[2]));
            tempScore.Add(new ScoreData(2004, Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[3]));
            tempScore.Add(new ScoreData(2005, Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel));
            tempScore.Add(new ScoreData(2010, Game.C_PlayerData.Hero.heroSaveData.m_SumGold));
            tempScore.Add(new ScoreData(2020,Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count));
            tempScore.Add(new ScoreData(2030, Game.C_PlayerData.Desk.Dic_CardsDeskData.Count));
            tempScore.Add(new ScoreData(2040, Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[7]));
            tempScore.Add(new ScoreData(2050, Game.C_PlayerData.Hero.heroSaveData.m_SumUesPet));

            int SumScore = 0;
            int entryScore = 0;
            int heroId = Game.C_PlayerData.Hero.heroSaveData.m_HeroId;
            // maxexp is the last value of setting 10000; experience is only granted while the
            // hero's stored experience is below it.
            int maxexp = Game.C_CfgData.DataCfg_Setting[10000].ValArray[Game.C_CfgData.DataCfg_Setting[10000].ValArray.Length - 1];
           
            int getHeroExp = 0;
            ////经验计算
            foreach (var item in tempScore)
            {
                // Each score id is also a setting id. Steps are Count / ValArray[1] in integer
                // division, capped at ValArray[0], and each step adds ValArray[2] to SumScore and
                // ValArray[3] to entryScore. E.g. Count 7 with ValArray {5, 2, 10, 4} gives 3
                // steps, +30 score and +12 entry.
                var dataCfg = Game.C_CfgData.DataCfg_Setting[item.id];
                int sumCount = Mathf.Min(dataCfg.ValArray[0], item.Count / dataCfg.ValArray[1]);
                SumScore += sumCount * dataCfg.ValArray[2];
                entryScore += sumCount * dataCfg.ValArray[3];
            }
            // entryScore is a percent bonus on the total: SumScore 200 with entryScore 50 gives
            // 200 * 1.5 = 300, truncated by the int cast.
            getHeroExp = (int)(SumScore * (1 + (float)entryScore / 100));
            // Experience and its HeroExp message apply only when m_AutoIniSeed is set.
            if (Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed)
            {
                if (Game.C_PlayerData.Play.playSaveData.HeroExp[heroId] < maxexp)
                {
                    //有升级的情况这个值不准
                    ExpData expData = new ExpData(heroId, Game.C_PlayerData.Play.playSaveData.HeroExp[heroId], getHeroExp);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("HeroExp", expData));
                    Game.C_PlayerData.Play.AddHeroExp(heroId, getHeroExp);
                }
            }
            
            // Captured before GameEndWin runs, so the log gets the value as it stood before that
            // call.
            int GameHeroLevel = Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel;
          
            if (win)
            {
                Game.C_PlayerData.Play.playSaveData.GameSumWin++;
                Debug.Log("win");
                //无回忆种子游戏胜利无加分
                if (Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndWin", tempScore));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndWinUesSeed", tempScore));
                }              
                GameEndWin(heroId);
            }
            //失败加分
            else
            {
                Game.C_PlayerData.Play.playSaveData.GameSumLose++;
                // MapId 2 and above sends GameEndLoseIntoArea. Further down, it also keeps hero
                // and city by moving into the city instead of deleting everything.
                if (Game.C_PlayerData.Maze.mazeMapData.MapId >= 2)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndLoseIntoArea", tempScore));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndLose", tempScore));
                }       
            }
            // Achievements, logs and play data are written before the save records below are
            // deleted or rewritten.
            Tools.SteamUpDataAch();
            Game.C_PlayerData.Logs.SaveLogsData(win, getHeroExp, GameHeroLevel);
            Game.C_PlayerData.Play.SavePlayData();
            //游戏存档删除与战胜城池写入 
            if (win)
            {
                // A win marks the current map finished in the city data, deletes the maze save,
                // and saves hero and city.
                Game.C_PlayerData.City.cityMapData.FinishCityIsLand(Game.C_PlayerData.Maze.mazeMapData.MapId);
                Game.C_PlayerData.Maze.DeleteMazeData();
                Game.C_PlayerData.Hero.SaveHeroSaveData();
                Game.C_PlayerData.City.SaveCityData();          
            }
            //打入城池
            else
            {
                if (Game.C_PlayerData.Maze.mazeMapData.MapId >= 2)
                {
                    Game.C_PlayerData.City.cityMapData.InToCityIsLand(4);
                    Game.C_PlayerData.Maze.DeleteMazeData();
                    Game.C_PlayerData.Hero.SaveHeroSaveData();
                    Game.C_PlayerData.City.SaveCityData();
                }
                else
                {
                    // A loss with MapId below 2 deletes all five save records.
                    Game.C_PlayerData.City.DeleteCityData();
                    Game.C_PlayerData.Maze.DeleteMazeData();
                    Game.C_PlayerData.Hero.DeleteHeroData();
                    Game.C_PlayerData.Desk.DeleteDeskData();
                    Game.C_PlayerData.Trea.DeleteTreaData();
                }
            }
           
        }
        /// <summary>
        /// 竞技场逻辑结束
        /// </summary>
        private void ArenaEnd(bool win)
        {
            // Both outcomes delete all five save records right away. The rank form opens later
            // from the coroutine, after 3 seconds on a win and 0.1 on a loss, by which time the
            // data is already gone.
            Game.C_TempData.Battle.GameEnd = true;
            Game.C_TempData.Battle.Pause = true;
            if (win)
            {
                // Only a win uploads the record, and it does so before the deletes below.
                AreaUpData();
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleWin, new KeyValuesUpdate("WinShow",0));
                StartCoroutine(ShowRank(3f));       
            }
            else
            {
                StartCoroutine(ShowRank(0.1f));
            }
            Game.C_PlayerData.City.DeleteCityData();
            Game.C_PlayerData.Maze.DeleteMazeData();
            Game.C_PlayerData.Hero.DeleteHeroData();
            Game.C_PlayerData.Desk.DeleteDeskData();
            Game.C_PlayerData.Trea.DeleteTreaData();
        }
        /// <summary>
        /// 显示排行
        /// </summary>
        private IEnumerator ShowRank(float time)
        {
            // WaitForSeconds runs in scaled time, so a time scale of zero would hold the rank form
            // back.
            yield return new WaitForSeconds(time);
            Game.C_UI.ShowUIForms("UIRank");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("MyRankShow", 0));
            yield return null;
        }
        /// <summary>
        /// 战斗胜利 关闭
        /// </summary>
        /// <returns></returns>
        private IEnumerator BattleEndWin(float time)
        {
            // Also scaled time. After the wait, NowIntoTeam is reset to 0 before the maze save, so
            // the stored maze no longer names this battle's team. Maze, hero and play data are
            // saved before scene 3 loads.
            yield return new WaitForSeconds(time);
            Debug.Log("BattleEndWin");
            Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam = 0;
            Game.C_PlayerData.Maze.SaveMazeData();
            Game.C_PlayerData.Hero.SaveHeroSaveData();
            Game.C_PlayerData.Play.SavePlayData();
            Game.C_Scene.LoadScene(3);
            yield return null;
        }

        /// <summary>
        /// 是否要判定英雄通关及池中卡组胜利
        /// </summary>
        /// <param name="heroId"></param>
        private void GameEndWin(int heroId)
        {
            //上次存档英雄等级信息用于挑战后新的英雄等级
            int preHeroLevel = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[Game.C_PlayerData.Hero.heroSaveData.m_HeroId];
            int deckId = Game.C_PlayerData.Hero.heroSaveData.m_DeckId;
            // Achievements 4 and 5 both take the current deck size.
            Game.C_PlayerData.Play.TryAchieve(4, Game.C_PlayerData.Desk.Dic_CardsDeskData.Count);
            Game.C_PlayerData.Play.TryAchieve(5, Game.C_PlayerData.Desk.Dic_CardsDeskData.Count);
            // Pass achievements: 100 for the hero when its stored level was 0, and 200 or 300 for
            // the deck when the stored level equals ConstPro.Hero_Up_Level or Hero_Hard_Level.
            // Deck id 0 gets neither.
            if (preHeroLevel == 0)
            {
                Game.C_PlayerData.Play.TryAchievePass(100, heroId);
            }
            if (preHeroLevel == ConstPro.Hero_Up_Level && deckId != 0)
            {
                Game.C_PlayerData.Play.TryAchievePass(200, deckId);
            }
            if (preHeroLevel == ConstPro.Hero_Hard_Level && deckId != 0)
            {
                Game.C_PlayerData.Play.TryAchievePass(300, deckId);
            }
            //存储英雄等级
            if (Game.C_PlayerData.Hero.heroSaveData.m_AutoIniSeed)
            {
                // The stored hero level rises only when this run was played at exactly that level.
                // E.g. stored 2 and run level 2 raises it, but run level 1 does not.
                if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel == preHeroLevel)
                {
                    Game.C_PlayerData.Play.AddHeroGameLevel(heroId);
                }
            }
        }

        /// <summary>
        /// 添加事件
        /// </summary>
        /// <param name="evenData"></param>
        private void AddEven(EvenData evenData)
        {
            // Groups events by _Type and creates the list on first use, so insertion order is kept
            // within each type.
            if (EvenTriggerData.Dic_EvenTrigger.ContainsKey(evenData._Type))
            {
                EvenTriggerData.Dic_EvenTrigger[evenData._Type].Add(evenData);
            }
            else
            {
                EvenTriggerData.Dic_EvenTrigger.Add(evenData._Type, new List<EvenData>());
                EvenTriggerData.Dic_EvenTrigger[evenData._Type].Add(evenData);
            }
        }
        #endregion


        #region 战斗 宝物生成相关
        /// <summary>
        /// 显示宝物产生的效果
        /// </summary>
        private void TreaEntityShow()
        {        
            // Every owned treasure's non-zero entities spawn for side 1 at (13, 0, 4.5); only the
            // dictionary's keys are read.
            foreach (var item in Game.C_PlayerData.Trea.Dic_TreasureDeskData)
            {
                var cfgData = Game.C_CfgData.DataCfg_Treasure[item.Key];
                foreach (var Entity in cfgData.Entity)
                {
                    if (Entity != 0)
                    {
                        UnitIniData data = new UnitIniData();               
                        data.Carp = 1;
                        data.UnitId_Cfg = Entity;
                        data.UnitBattle = Enum_UnitBattle.Attack;
                        data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        data.pos = new Vector3(13, 0, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(data);
                    }
                }         
            }
        }
        /// <summary>
        /// 天赋生成效果
        /// </summary>
        private void TalentEntityShow()
        {
            // Same pattern over the hero's talent ids, also for side 1.
            foreach (var item in Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent)
            {
                var cfgData = Game.C_CfgData.DataCfg_MazeTalent[item];
                foreach (var Entity in cfgData.Entity)
                {
                    if (Entity != 0)
                    {
                        UnitIniData data = new UnitIniData();
                        data.Carp = 1;
                        data.UnitId_Cfg = Entity;
                        data.UnitBattle = Enum_UnitBattle.Attack;
                        data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        data.pos = new Vector3(13, 0, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(data);
                    }
                }
            }
        }
        /// <summary>
        /// 随机区域生成宝物效果
        /// </summary>
        private void TreaLevelEntityShow()
        {
            // The entered area's random treasure, when non-zero, spawns for side -1.
            int randTreaId = Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.RandTrea;
            if (randTreaId != 0)
            {
                var cfgData = Game.C_CfgData.DataCfg_Treasure[randTreaId];
                foreach (var Entity in cfgData.Entity)
                {
                    if (Entity != 0)
                    {
                        UnitIniData data = new UnitIniData();
                        data.Carp = -1;
                        data.UnitId_Cfg = Entity;
                        data.UnitBattle = Enum_UnitBattle.Attack;
                        data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        data.pos = new Vector3(13, 0, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(data);
                    }
                }

            }

            MazeAreaType areaType = MazeAreaType.Unknown;
            // An Unknown current area takes its type from GetAwardArea's config instead.
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Unknown)
            {
                int GetAwardArea =  Game.C_PlayerData.Maze.mazeMapData.GetAwardArea.AreaId;
                areaType = (MazeAreaType)Game.C_CfgData.DataCfg_MazeArea[GetAwardArea].AreaType;
            }
            else
            {
                areaType = Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType;
            }
            // Hero level gates the extra treasure 2001 by area type: Boss needs 5, Elite 6,
            // Monster 7, and any other type never gets it. E.g. level 6 spawns it in an Elite area
            // but returns early in a Monster area.
            switch (areaType)
            {
                case MazeAreaType.Boss:
                    if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 5)
                    {
                        return;
                    }
                    break;
                case MazeAreaType.Elite:
                    if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 6)
                    {
                        return;
                    }
                    break;
                case MazeAreaType.Monster:
                    if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 7)
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            var cfgData2 = Game.C_CfgData.DataCfg_Treasure[2001];
            foreach (var Entity in cfgData2.Entity)
            {
                if (Entity != 0)
                {
                    UnitIniData data = new UnitIniData();
                    data.Carp = -1;
                    data.UnitId_Cfg = Entity;
                    data.UnitBattle = Enum_UnitBattle.Attack;
                    data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    data.pos = new Vector3(13, 0, 4.5f);
                    UnitSpawnData.List_UnitSpawn.Add(data);
                }
            }
        }
        /// <summary>
        /// BOSS区域额外掉落物
        /// </summary>
        private void TreaBOSSEntityShow()
        {
            // A boss is detected from the current area or, when that is Unknown, from
            // GetAwardArea's config, as in TreaLevelEntityShow.
            bool isHaveBoss = false;
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Unknown)
            {
                int GetAwardArea = Game.C_PlayerData.Maze.mazeMapData.GetAwardArea.AreaId;
                if (Game.C_CfgData.DataCfg_MazeArea[GetAwardArea].AreaType == (int)MazeAreaType.Boss)
                {
                    isHaveBoss = true;
                }
            }
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Boss)
            {            
                isHaveBoss = true;
            }
            if (isHaveBoss == false) return;
            var EntityId = new List<int>();
            // Level 0 adds treasure 2007, levels up to 7 add 2002, and higher levels add both 2000
            // and 2002.
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel == 0)
            {
                EntityId.Add(2007);
            }
            else if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel <= 7)
            {
                EntityId.Add(2002);
            }
            else
            {
                EntityId.Add(2000);
                EntityId.Add(2002);
            }
            for (int i = 0; i < EntityId.Count; i++)
            {
                var cfgData = Game.C_CfgData.DataCfg_Treasure[EntityId[i]];
                foreach (var Entity in cfgData.Entity)
                {
                    if (Entity != 0)
                    {
                        UnitIniData data = new UnitIniData();
                        data.Carp = -1;
                        data.UnitId_Cfg = Entity;
                        data.UnitBattle = Enum_UnitBattle.Attack;
                        data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        data.pos = new Vector3(13, 0, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(data);
                    }
                }
            }
        }
        private void TreaArenaEntityShow()
        {
            // Only the arena value 999 continues.
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam != 999)
                return;
            // With at least 9 cards, slots 4 to 8 are read as talent ids and zero slots are
            // skipped. Shorter arrays skip this part, but the treasures below still spawn.
            if(Game.C_PlayerData.Maze.mazeMapData.NowArenaData.cards.Length>=9)
            {
                for (int i = 0; i < 5; i++)
                {
                    var cardId = Game.C_PlayerData.Maze.mazeMapData.NowArenaData.cards[4+i];
                    if (cardId != 0)
                    {
                        var cfgData = Game.C_CfgData.DataCfg_MazeTalent[cardId];
                        foreach (var Entity in cfgData.Entity)
                        {
                            if (Entity != 0)
                            {
                                UnitIniData data = new UnitIniData();
                                data.Carp = -1;
                                data.UnitId_Cfg = Entity;
                                data.UnitBattle = Enum_UnitBattle.Attack;
                                data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                                data.pos = new Vector3(13, 0, 4.5f);
                                UnitSpawnData.List_UnitSpawn.Add(data);
                            }
                        }
                    }
                }
            }
            foreach (var item in Game.C_PlayerData.Maze.mazeMapData.NowArenaData.treasure)
            {
                // Unknown treasure ids are skipped here, unlike the other methods, which index the
                // treasure config directly.
                if (Game.C_CfgData.DataCfg_Treasure.ContainsKey(item))
                {
                    var cfgData = Game.C_CfgData.DataCfg_Treasure[item];
                    foreach (var Entity in cfgData.Entity)
                    {
                        if (Entity != 0)
                        {
                            UnitIniData data = new UnitIniData();
                            data.Carp = -1;
                            data.UnitId_Cfg = Entity;
                            data.UnitBattle = Enum_UnitBattle.Attack;
                            data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                            data.pos = new Vector3(13, 0, 4.5f);
                            UnitSpawnData.List_UnitSpawn.Add(data);
                        }
                    }
                }            
            }
        }
        /// <summary>
        /// 队伍自带
        /// </summary>
        private void TreaTeamsEntityShow()
        {
            // Treasure_1 spawns for side 1 and Treasure_0 for side -1. Neither array is filtered
            // for zero entries.
            var cfgData = Game.C_CfgData.DataCfg_Teams[_InstanceBattle.BattleId];
            foreach (var Entity in cfgData.Treasure_1)
            {
                UnitIniData data = new UnitIniData();
                data.Carp = 1;
                data.UnitId_Cfg = Entity;
                data.UnitBattle = Enum_UnitBattle.Attack;
                data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                data.pos = new Vector3(13, 0, 4.5f);
                UnitSpawnData.List_UnitSpawn.Add(data);
            }
            foreach (var Entity in cfgData.Treasure_0)
            {
                UnitIniData data = new UnitIniData();
                data.Carp = -1;
                data.UnitId_Cfg = Entity;
                data.UnitBattle = Enum_UnitBattle.Attack;
                data.UnitSpawnType = Enum_UnitSpawnType.Skill;
                data.pos = new Vector3(13, 0, 4.5f);
                UnitSpawnData.List_UnitSpawn.Add(data);
            }
        }

        #endregion
    }
}
