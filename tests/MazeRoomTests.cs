/*
 * Drives the maze scene's rooms through the game's message bus and simulated clicks, then asserts
 * on hero, deck and relic state. Each test starts a fresh run with NewMaze or NewRun, reaches a
 * room with Enter or fires a maze event directly with Call, and advances time with PlayerLoop
 * after each message so the UI reacts before the next click or assertion. Hero, Deck and Screen
 * re-read live state on every access, so locals captured before a click are compared with fresh
 * values after it. Most tests end by checking NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    /// <summary>The maze's rooms (scene 3): battle award, shop, rest, work, events, treasure, card operations.</summary>
    public class MazeRoomTests
    {
        /// <summary>
        /// Writes through this property change the live hero data, which is how tests set gold
        /// before a purchase and then see the game charge from that amount.
        /// </summary>
        static HeroSaveData Hero => Game.C_PlayerData.Hero.heroSaveData;
        /// <summary>
        /// Keys are what tests use to track one card: the copy test takes the largest key as the
        /// card just added, and the change test expects a card's CardId to equal its key.
        /// </summary>
        static Dictionary<int, CardData> Deck => Game.C_PlayerData.Desk.Dic_CardsDeskData;
        /// <summary>
        /// Presence checks use Contains on this snapshot, so a control's name missing from it means
        /// that control is not shown.
        /// </summary>
        static string Screen => TextFront.Screen();

        /// <summary>A new run (hero 1, seed 7) as LogonManager starts it, entered from the city into scene 3.</summary>
        static void NewMaze()
        {
            // Fixed counts later in this file, such as the two cards offered in the card choice
            // test, depend on this seed.
            NewRun(7);
            Click("btn_Start");
            // Asserting here makes a failed entry from the city fail in setup instead of in a
            // later room step.
            Assert.Equal(3, Game.C_Scene.SceneId);
        }

        /// <summary>Clicks an area of that type as UIMazeAreaItem does (the area made reachable first).</summary>
        static void Enter(MazeAreaType type)
        {
            // Null cells in the jagged map are skipped. If the map has no area of the type,
            // areas[0] throws and the test fails here.
            var areas = Game.C_PlayerData.Maze.mazeMapData.Array_MazeArea.SelectMany(r => r).Where(a => a != null && a.AreaType == type).ToList();
            // An unfinished area is preferred; when all are finished the first is reopened, since
            // the next line overwrites its state anyway.
            var area = areas.FirstOrDefault(a => a.AreaState != MazeAreaState.Finish) ?? areas[0];
            area.AreaState = MazeAreaState.Activate;
            // Only the tile's X and Y travel in the message, so the click handler finds the area
            // again by coordinates.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ClickArea", new MazeTile(area.Tile.X, area.Tile.Y)));
            PlayerLoop.RunSeconds(0.5f);
        }

        /// <summary>
        /// The code travels as the message's key string and the value as its payload; each caller's
        /// inline comment names what that code triggers.
        /// </summary>
        static void Call(int code, object value)
        {
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(code.ToString(), value));
            PlayerLoop.RunSeconds(0.2f);
        }
        /// <summary>
        /// Text and Item dereference the found object directly, so a missing name throws instead of
        /// returning a default.
        /// </summary>
        static string Text(string name) => TextFront.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        /// <summary>
        /// Used for both card and relic items, whose config ids then look up prices in the card or
        /// treasure tables.
        /// </summary>
        static int Item(string name) => TextFront.Find(name).GetComponent<CardItem>().CardCfgId;

        [Fact]
        public void BattleWinShowsAwardEachClaimedOrPassed()
        {
            NewMaze();
            Enter(MazeAreaType.Monster);
            Assert.Equal(4, Game.C_Scene.SceneId);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Win", "Win")); // the battle's win
            PlayerLoop.RunSeconds(2f);
            Assert.Equal(3, Game.C_Scene.SceneId);
            Assert.True(Shows("UIMaze_Treasure"));
            Assert.DoesNotContain("Btn_GoOn", Screen);   // not left before the award is taken
            Click("Btn_GetTreasure");
            // The award's gold is read from its label before claiming, so the expected total is
            // the previous gold plus that label.
            int gold = Hero.m_HeroGold, award = int.Parse(Text("UIAward/GoldVal")), cards = Deck.Count;
            Click("Btn_Gold");
            Assert.Equal(gold + award, Hero.m_HeroGold);
            Click("Btn_Cards");
            Click("CardPrefab(Clone)#1");
            Assert.Equal(cards + 1, Deck.Count);
            // The pet food choice appears only with some awards; passing it when present is what
            // lets the award window close.
            if (Screen.Contains("Btn_PassPetFood")) Click("Btn_PassPetFood");
            Assert.False(Shows("UIAward"));
            Assert.DoesNotContain("Btn_GetTreasure", Screen);
            Click("Btn_GoOn");
            Assert.False(Shows("UIMaze_Treasure"));
            NoErrors();
        }

        [Fact]
        public void CardChoiceFromAPoolSmallerThanAskedOffersThePool()
        {
            NewMaze();
            Game.C_UI.ShowUIForms("UISeletCards");
            Call(97, 20); // three asked of the new-run area's two cards
            // Child count of the card panel equals the pool size, not the number asked for.
            Assert.Equal(2, TextFront.Find("UISeletCards").GetComponent<UISeletCards>().CardPanel.childCount);
            NoErrors();
        }

        [Fact]
        public void ARoomCoversTheMapUntilLeft()
        {
            NewMaze();
            Enter(MazeAreaType.Shop);
            var shop = Game.C_PlayerData.Maze.mazeMapData.NowIntoArea;
            Assert.DoesNotContain("m_MazeArea", Screen);
            // Clicks every map area still found by index, stopping at the first missing one; none
            // may change the room being visited.
            for (int i = 1; TextFront.Find("m_MazeArea(Clone)#" + i) != null; i++) TextFront.Click("m_MazeArea(Clone)#" + i);
            PlayerLoop.RunSeconds(0.5f);
            Assert.Same(shop, Game.C_PlayerData.Maze.mazeMapData.NowIntoArea); // no room of the next layer entered
            Click("Btn_GoOn");
            Assert.Contains("m_MazeArea", Screen);
            NoErrors();
        }

        [Fact]
        public void ShopSellsRemovesChangesAndRefusesWhenGoldIsShort()
        {
            NewMaze();
            Enter(MazeAreaType.Shop);
            Click("Btn_Into");
            // Gold is set after entering so both purchases are affordable whatever the run started
            // with.
            Hero.m_HeroGold = 500;
            int cards = Deck.Count, trea = Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count, sumTrea = Game.C_PlayerData.Play.playSaveData.GameSumTrea;
            // Prices are summed before buying because a bought item leaves the screen.
            int price = Game.C_CfgData.DataCfg_Card[Item("CardPrefab(Clone)#1")].Price + Game.C_CfgData.DataCfg_Treasure[Item("TreaPrefab(Clone)#1")].Price;
            Click("CardPrefab(Clone)#1");
            Click("TreaPrefab(Clone)#1");
            Assert.Equal(cards + 1, Deck.Count);
            Assert.Equal(trea + 1, Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count);
            Assert.Equal(sumTrea + 1, Game.C_PlayerData.Play.playSaveData.GameSumTrea); // a bought relic counts once
            Assert.Equal(500 - price, Hero.m_HeroGold);
            Assert.DoesNotContain("CardPrefab(Clone)#1", Screen); // sold
            // Worked from the asserts: removal costs 50 (75 − 50 = 25) and the card change costs
            // 25 (25 − 25 = 0), leaving nothing for the next purchase.
            Hero.m_HeroGold = 75;
            Click("Btn_Remove");
            Click("CardRemovePrefab(Clone)#1");
            Click("Btn_OK");
            Assert.Equal(cards, Deck.Count);
            Assert.Equal(25, Hero.m_HeroGold);
            Assert.DoesNotContain("Btn_Remove", Screen); // once a shop
            Click("Btn_Change");
            Click("CardPrefab(Clone)#6"); // the desk's first card, after the shop's five
            Click("Btn_OK");
            Assert.Equal(0, Hero.m_HeroGold);
            // With zero gold the purchase is refused: the deck is unchanged and the localized
            // message 1000 is shown until Btn_Ok closes it.
            Click("CardPrefab(Clone)#2");
            Assert.Equal(cards, Deck.Count);
            Assert.Contains(Game.C_Localization.GetLanguageTxt(1000), Screen);
            Click("Btn_Ok");
            Click("Btn_GoOn");
            // A second shop raises the prices: removal from 50 to 150 and change from 25 to 50.
            Enter(MazeAreaType.Shop); // the next shop asks more
            Click("Btn_Into");
            Assert.Equal("150", Text("RemoveCardGold"));
            Assert.Equal("50", Text("ChangeCardGold"));
            NoErrors();
        }

        [Fact]
        public void ShopChargesOnlyForTheRemovalItOpened()
        {
            NewMaze();
            Enter(MazeAreaType.Shop);
            Click("Btn_Into");
            Click("Btn_Ok"); // the shop left, the maze skill open again
            int gold = Hero.m_HeroGold, cards = Deck.Count;
            Hero.m_MzSkill_Id = 4; // a maze skill that removes a card
            Click("btn_MazeSkShow");
            Click("CardRemovePrefab(Clone)#1");
            Click("Btn_OK");
            // Comparing a tuple reports all three values in one failure; ShopRemoveCount staying 0
            // means the skill's removal left the shop's own count and price alone.
            Assert.Equal((cards - 1, gold, 0), (Deck.Count, Hero.m_HeroGold, Hero.ShopRemoveCount));
            NoErrors();
        }

        [Fact]
        public void RestHealsOrUpgradesAndOffersTheHerosBonus()
        {
            NewMaze();
            Call(12, 6); // a relic that opens the rest's treasure option
            // The heal formula below assumes the hero was at full HP before losing 600.
            Call(2, -600);
            Enter(MazeAreaType.Rest);
            int trea = Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count;
            Click("Btn_Rest");
            // Rest heals 60% of max HP with integer division, capped at max: with max 800, 200 +
            // 480 = 680.
            Assert.Equal(System.Math.Min(Hero.m_HeroHpMax, Hero.m_HeroHpMax - 600 + Hero.m_HeroHpMax * 6 / 10), Hero.m_HeroHp);
            // Resting and upgrading exclude each other in one visit.
            Assert.DoesNotContain("Btn_UPCard", Screen);
            Click("Btn_GetTreasure");
            Assert.Equal(trea + 1, Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count);
            Click("Btn_GoOn");
            // Resetting the rest area to Normal lets Enter pick it as unfinished for a second
            // visit.
            Game.C_PlayerData.Maze.mazeMapData.Array_MazeArea.SelectMany(r => r).First(a => a?.AreaType == MazeAreaType.Rest).AreaState = MazeAreaState.Normal;
            Enter(MazeAreaType.Rest);
            Assert.DoesNotContain("Btn_GetTreasure", Screen);
            Click("Btn_UPCard");
            Click("CardPrefab(Clone)#1");
            Click("Btn_OK");
            // Upgraded cards are recognized by config ids above 20000, and exactly one must exist
            // after a single upgrade.
            Assert.Equal(1, Deck.Values.Count(c => c.CardCfgId > 20000));
            Assert.DoesNotContain("Btn_Rest", Screen);
            NoErrors();
        }

        [Fact]
        public void WorkPaysTheJobsGoldOnceItsCardOperationIsDone()
        {
            NewMaze();
            Enter(MazeAreaType.Work);
            Click("Btn_Into");
            Assert.Contains("Btn_6", Screen);
            // Expected pays: for each job id in setting 20002, the select value at the position
            // where the select type is 4.
            var pays = Game.C_CfgData.DataCfg_Setting[20002].ValArray.Select(j => Game.C_CfgData.DataCfg_EvenSelet[j])
                .Select(e => e.SeletVal[System.Array.IndexOf(e.SeletType, 4)]);
            int gold = Hero.m_HeroGold;
            Click("Btn_1");
            Assert.Equal(gold, Hero.m_HeroGold);
            // The job may open either the removal panel or the general card panel, so whichever is
            // on screen is used.
            Click(Screen.Contains("CardRemovePrefab") ? "CardRemovePrefab(Clone)#1" : "CardPrefab(Clone)#1");
            Click("Btn_OK");
            // The gold gained must match one of the jobs' pays, not a specific one.
            Assert.Contains(Hero.m_HeroGold - gold, pays);
            Assert.False(Shows("UIMaze_Work"));
            NoErrors();
        }

        [Fact]
        public void EventChoicesApplyTheirEffectsAndRespectConditions()
        {
            NewMaze();
            Enter(MazeAreaType.Unknown);
            Assert.True(Shows("UIMaze_MazeEven"));
            Call(1, 1); // the crossroads: scroll for 20 gold, fire, ambush, leave
            int cards = Deck.Count;
            Hero.m_HeroGold = 10;
            // Calling with 0 leaves gold at 10 but makes the event's choices be checked again,
            // which hides the 20-gold option.
            Call(4, 0); // gold changed: the choices are checked again
            Assert.DoesNotContain("Bnt_1", Screen);
            // Gold becomes 30; taking the 20-gold choice then leaves the 10 asserted below.
            Call(4, 20);
            Click("Bnt_1");
            Assert.Equal(10, Hero.m_HeroGold);
            Assert.Equal(cards + 1, Deck.Count);
            Assert.False(Shows("UIMaze_MazeEven")); // left: scene 3 anew
            Enter(MazeAreaType.Unknown);
            Call(1, 2); // the shrine: "go deeper" leads to the forge
            Click("Bnt_3");
            // Taking the third choice replaces the event in place, shown by event 3's localized
            // name.
            Assert.Equal(Game.C_Localization.GetLanguageTxt(Game.C_CfgData.DataCfg_MazeEven[3].Name), Text("MazeEvenName"));
            Click("Bnt_1"); // upgrade a card
            Click("CardPrefab(Clone)#1");
            Click("Btn_OK");
            Assert.Equal(1, Deck.Values.Count(c => c.CardCfgId > 20000));
            Click("Bnt_4");
            Assert.False(Shows("UIMaze_MazeEven"));
            NoErrors();
        }

        [Fact]
        public void EventConditionOnCardTypesHoldsOnlyWhenEachTypeIsInTheDeck()
        {
            NewRun(7);
            // The keys are copied with ToList before removing, since removing from a dictionary
            // while enumerating it throws.
            foreach (var k in Deck.Where(c => Game.C_CfgData.DataCfg_Card[c.Value.CardCfgId].Type == 1).Select(c => c.Key).ToList()) Deck.Remove(k);
            int have = Game.C_CfgData.DataCfg_Card[Deck.Values.First().CardCfgId].Type;
            // Conditions come in pairs starting with a card type; the false case shows each listed
            // type must be in the deck.
            Assert.True(Tools.ConEven(new[] { have, 0 }));
            Assert.False(Tools.ConEven(new[] { 1, 0, have, 0 }));   // no card of type 1
        }

        [Fact]
        public void TreasureRoomAwardsAfterManyRoomsApplyOnce()
        {
            NewMaze();
            // Visiting three rooms first checks that the treasure award does not take effects
            // earlier rooms left behind.
            foreach (var room in new[] { MazeAreaType.Rest, MazeAreaType.Shop, MazeAreaType.Work })
            {
                Enter(room);
                Click("Btn_GoOn");
            }
            Enter(MazeAreaType.Treasure);
            Click("Btn_GetTreasure");
            // Expected gold and max HP are the current values plus the award's labels, read before
            // any button is clicked.
            int gold = Hero.m_HeroGold + int.Parse(Text("UIAward/GoldVal")), hp = Hero.m_HeroHpMax + int.Parse(Text("UIAward/HpVal"));
            int trea = Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count;
            Click("Btn_Gold");
            Click("Btn_Hp");
            Click("Btn_Treasure");
            Click("Btn_PassCards");
            Assert.Equal(gold, Hero.m_HeroGold);
            Assert.Equal(hp, Hero.m_HeroHpMax);
            Assert.Equal(trea + 1, Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count);
            Assert.False(Shows("UIAward"));
            NoErrors();
        }

        [Fact]
        public void CardOperationsCopyEnchantChangeAndRemove()
        {
            NewMaze();
            int cards = Deck.Count, first = Deck.Keys.First();
            Call(11, 0); // copy
            Click("CardRemovePrefab(Clone)#1");
            Click("Btn_OK");
            Assert.Equal(cards + 1, Deck.Count);
            // The copy is the card with the largest key and has the same config id as the copied
            // card.
            Assert.Equal(Deck[first].CardCfgId, Deck[Deck.Keys.Max()].CardCfgId);
            Call(15, 0); // enchant ("Frist" 2)
            Click("CardPrefab(Clone)#1");
            Click("Btn_OK");
            Assert.Equal(2, Deck[first].Frist);
            Call(10, 0); // change
            Click("CardPrefab(Clone)#1");
            Click("Btn_OK");
            // A changed card keeps its deck key and CardId.
            Assert.Equal(first, Deck[first].CardId);
            Call(8, 0); // remove
            Click("CardRemovePrefab(Clone)#1");
            Click("Btn_OK");
            Assert.Equal(cards, Deck.Count);
            Assert.False(Deck.ContainsKey(first));
            NoErrors();
        }
    }
}
