/*
 * Tests for the city and maze scenes that start a run with `Harness.NewRun` or `Maze`, then either
 * click controls or post `MazeEvenCall` messages through `Call`, whose integer code is sent as the
 * string key. Results are read from the live save objects behind `Hero`, `Deck` and `Map`, from
 * the JSON the game writes (parsed with `Newtonsoft.Json`), and from on-screen texts. `Area` maps
 * a map control to the tile behind it by state and type. `Enter` clicks that control and, when the
 * click lands in the battle scene, posts a Win message instead of fighting, so a whole island can
 * be walked room by room.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    /// <summary>The city (scene 2) and the maze map (scene 3): islands, bless, boss treasures, moves, HUD, card-operation routes.</summary>
    public class CityTests
    {
        static HeroSaveData Hero => Game.C_PlayerData.Hero.heroSaveData;
        static Dictionary<int, CardData> Deck => Game.C_PlayerData.Desk.Dic_CardsDeskData;
        static MazeMapData Map => Game.C_PlayerData.Maze.mazeMapData;

        /// <summary>
        /// The arguments are passed to `Harness.NewRun` in its own order (seed first); the seed
        /// defaults to 12345, so runs repeat.
        /// </summary>
        static void NewRun(bool bless = false, ulong seed = 12345) => Harness.NewRun(seed, bless);

        /// <summary>
        /// A new run is started in the city and then moved into its island's maze.
        /// </summary>
        static void Maze() { NewRun(); Click("btn_Start"); }
        /// <summary>
        /// The code is posted as the message key in string form, with the value passed through
        /// unchanged.
        /// </summary>
        static void Call(int code, object value) => Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(code.ToString(), value));
        static string Text(string name) => TextFront.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        static string Lang(int id) => Game.C_Localization.GetLanguageTxt(id);
        /// <summary>
        /// Every n from 1 to 99 is tried and each control found is counted, so a gap in the
        /// numbering does not stop the count.
        /// </summary>
        static int Count(string name) => Enumerable.Range(1, 99).Count(n => TextFront.Find(name + "#" + n) != null);
        static int CfgOf(string name) => TextFront.Find(name).GetComponent<CardItem>().CardCfgId;
        /// <summary>
        /// If the upgrade desk form is not on screen, `Find` gives null and so does the whole
        /// expression.
        /// </summary>
        static string DeskTitle() => TextFront.Find("UIMaze_CardUpDesk")?.GetComponent<UIMaze_CardUpDesk>().Tile.text;

        /// <summary>The text front's name of the first area on the map in that state (and of that type).</summary>
        static string Area(MazeAreaState state, MazeAreaType? type = null)
        {
            GameObject g;
            for (int n = 1; (g = TextFront.Find("m_MazeArea(Clone)#" + n)) != null; n++)
            {
                var t = g.GetComponent<UIMazeAreaItem>().areaItemMzaeTile;
                var area = Map.Array_MazeArea[t.X][t.Y];
                if (area.AreaState == state && (type == null || area.AreaType == type)) return "m_MazeArea(Clone)#" + n;
            }
            return null;
        }

        /// <summary>Enters an active area of that type; a battle is won as the battle's win button does.</summary>
        static void Enter(MazeAreaType type)
        {
            Click(Area(MazeAreaState.Activate, type));
            // Rooms other than battles return here, leaving their own form on screen for the
            // caller.
            if (Game.C_Scene.SceneId != 4) return;
            // The Win message wins the battle the same way the battle's win button does, and 1.5
            // seconds let the room's award appear.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Win", "Win"));
            PlayerLoop.RunSeconds(1.5f);
        }

        /// <summary>Passes every award of the award screen and goes on.</summary>
        static void Award()
        {
            // `PassAward` leaves the continue button showing, and clicking it returns to the map.
            PassAward();
            Click("Btn_GoOn");
        }

        [Fact]
        public void IslandChainIsMadeFromTheSeedSavedAndEntered()
        {
            // Each call starts a new run with the given seed, checks that the saved city has four
            // islands with island 1 active, and returns the saved island seeds.
            ulong[] Seeds(ulong seed)
            {
                NewRun(seed: seed);
                var city = JsonConvert.DeserializeObject<CityMapData>(Tools.LoadPersistentData("SaveCity")).List_CityIsLand;
                Assert.Equal((4, CityIsLandState.Activate), (city.Count, city[1].IsLandState));
                return city.Values.Select(i => i.IniSeed).ToArray();
            }
            // Different seeds give different islands, and the same seed, run twice, gives the same
            // ones.
            Assert.NotEqual(Seeds(778), Seeds(777));
            Assert.Equal(Seeds(777), Seeds(777));
            Click("btn_Start");
            Assert.True(Shows("UIMaze_Map") && Shows("UIMaze_UI"));
            var maze = JsonConvert.DeserializeObject<MazeMapData>(Tools.LoadPersistentData("SaveMaze"));
            // The saved maze is for map 1 and is seeded with island 1's `IniSeed`.
            Assert.Equal((1, Game.C_PlayerData.City.cityMapData.List_CityIsLand[1].IniSeed), (maze.MapId, maze.IniSeed));
            // There is one map control for each non-null area in the saved array.
            Assert.Equal(maze.Array_MazeArea.Sum(r => r.Count(a => a != null)), Count("m_MazeArea(Clone)"));
            NoErrors();

            // A second new run checks that the return button leads back to the logon form.
            NewRun();
            Click("btn_Ret");
            Assert.True(Shows("UILogon"));
        }

        [Fact]
        public void MazeAreaWeightsDecideThePick()
        {
            StartGame();
            // The seed is fixed so that the forty picks below repeat.
            Game.C_RandSeed.Seed = 7;   // the maze map's weighted pick of each area
            // The asserts read each result as an index into the lists (0 to 2), with weights 0, 1
            // and 1.
            var picks = Enumerable.Range(0, 40).Select(_ => Game.C_RandSeed.RandUesSeedList(new List<int> { 0, 1, 1 }, new List<int> { 4, 5, 6 })).ToList();
            Assert.DoesNotContain(0, picks);   // a zero weight never wins
            Assert.Contains(2, picks);         // the last of equal weights wins too
        }

        [Fact]
        public void IslandOneBlessAddsABlessedCard()
        {
            NewRun(bless: true);
            // With a boss blessing pending, the start button stays hidden until a blessing is
            // picked.
            Assert.Null(TextFront.Find("btn_Start"));
            // Card #2 is the blessing picked; the deck is counted before the blessed card is
            // added.
            int bless = CfgOf("CardPrefab(Clone)#2"), count = Deck.Count;
            Click("CardPrefab(Clone)#2");
            // After a blessing is picked, card #3 is the card that receives it.
            int card = CfgOf("CardPrefab(Clone)#3");
            Click("CardPrefab(Clone)#3");
            Assert.Equal(count + 1, Deck.Count);
            // `m_CardCreatId` minus 1 is the uid given to the newest card, so it is the one just
            // added.
            Assert.Equal((card, bless), (Deck[Hero.m_CardCreatId - 1].CardCfgId, Deck[Hero.m_CardCreatId - 1].Bless));
            Click("btn_Start");
            // The saved deck JSON stores the blessing id on the card.
            Assert.Contains("\"Bless\":" + bless, Tools.LoadPersistentData("SaveDesk"));
            NoErrors();
        }

        [Fact]
        public void ClickingAnActiveAreaFinishesItAndEntersItsRoom()
        {
            Maze();
            // Clicking an area in the Normal state neither changes the scene nor moves the layer.
            Click(Area(MazeAreaState.Normal));
            Assert.Equal((3, 0), (Game.C_Scene.SceneId, Map.NowLayer));
            var monster = Area(MazeAreaState.Activate, MazeAreaType.Monster);
            var tile = TextFront.Find(monster).GetComponent<UIMazeAreaItem>().areaItemMzaeTile;
            Click(monster);
            Assert.Equal((4, 1), (Game.C_Scene.SceneId, Map.NowLayer));
            // The entered tile is now finished, and the area at [0][1] has become active.
            Assert.Equal((MazeAreaState.Finish, MazeAreaState.Activate), (Map.Array_MazeArea[tile.X][tile.Y].AreaState, Map.Array_MazeArea[0][1].AreaState));
            // The area being entered is the same object the award is taken from.
            Assert.Same(Map.NowIntoArea, Map.GetAwardArea);
        }

        [Fact]
        public void LayerEndOpensTheNextIslandWithBossTreasuresAndIslandThreeEndsTheRun()
        {
            Maze();
            // Each island is walked as monster, rest, treasure and boss; the boss of island 3 ends
            // the run, so the loop breaks before its award.
            for (int island = 1; island <= 3; island++)
            {
                Enter(MazeAreaType.Monster);
                Award();
                Enter(MazeAreaType.Rest);
                Click("Btn_GoOn");
                Enter(MazeAreaType.Treasure);
                Award();
                Enter(MazeAreaType.Boss);
                if (island == 3) break;
                Award();
                var city = JsonConvert.DeserializeObject<CityMapData>(Tools.LoadPersistentData("SaveCity")).List_CityIsLand;
                // After a boss award, the game is back in the city (scene 2) with this island
                // finished and the next one active.
                Assert.Equal((2, CityIsLandState.Finish, CityIsLandState.Activate), (Game.C_Scene.SceneId, city[island].IsLandState, city[island + 1].IsLandState));
                // The maze save is deleted once the island is finished.
                Assert.False(Tools.ExistPersistentData("SaveMaze"));

                Assert.Null(TextFront.Find("btn_Start"));
                // Up to four treasure slots are read, and they must hold three different
                // treasures.
                Assert.Equal(3, new[] { 1, 2, 3, 4 }.Select(n => TextFront.Find("TreaPrefab(Clone)#" + n)?.GetComponent<CardItem>().CardCfgId).Where(t => t != null).Distinct().Count());
                var cfg = Game.C_CfgData.DataCfg_Treasure[CfgOf("TreaPrefab(Clone)#2")];
                // The hero's attribute is read before picking, so the treasure's bonus can be
                // checked as an increase.
                int att = Hero.m_HeroBatleAtt[(Enum_HeroBattleAtt)cfg.BattleAttType[0]];
                Click("TreaPrefab(Clone)#2");
                Assert.Equal(1, Game.C_PlayerData.Trea.Dic_TreasureDeskData[cfg.Id]);
                // A `BattleAttType` of 0 is not checked as a bonus.
                if (cfg.BattleAttType[0] != 0) Assert.Equal(att + cfg.BattleAttVal[0], Hero.m_HeroBatleAtt[(Enum_HeroBattleAtt)cfg.BattleAttType[0]]);
                // Once one treasure is picked, no treasure control is left on screen.
                Assert.Null(TextFront.Find("TreaPrefab(Clone)"));
                Click("btn_Start");
                // The next island's maze loads with `MapId` one higher than the island just
                // finished.
                Assert.Equal(island + 1, Map.MapId);
            }
            Assert.True(Shows("UIGameEnd"));
            Assert.Equal(CityIsLandState.Finish, Game.C_PlayerData.City.cityMapData.List_CityIsLand[3].IsLandState);
        }

        [Fact]
        public void HudFollowsEveryChangeAndMazeTalentSpendsPoints()
        {
            Maze();
            // Code 4 adds to the gold, as the later `Call(4, 10)` check shows; codes 2 and 20
            // change hp and the attack attribute, which are checked only through the HUD texts.
            Call(4, 50);
            Call(2, -100);
            Call(20, (int)Enum_HeroBattleAtt.Attack);
            // Each HUD text must match the saved value it shows.
            Assert.Equal((Hero.m_HeroGold.ToString(), Hero.m_HeroHp + "/" + Hero.m_HeroHpMax, "1"), (Text("GoldVal"), Text("HPVal"), Text("Att_1_Val")));
            Assert.Null(TextFront.Find("MzTalentReady"));
            // Code 42 grants a talent point, and the ready marker appears.
            Call(42, 1);
            Assert.NotNull(TextFront.Find("MzTalentReady"));

            int max = Hero.m_HeroHpMax;
            Click("btn_MazeTalent");
            Click("MzTalent_Item_2"); // needs talent 1 first
            Click("Btn_OK");
            // Talent 2 is refused with text 1109 while talent 1 is not owned.
            Assert.Equal(Lang(1109), Text("TextPrefab(Clone)"));
            Click("MzTalent_Item_1");
            Click("Btn_OK");
            // The one point is spent, max hp grows by 100, and talent 1 is the only one owned.
            Assert.Equal((0, max + 100, 1), (Hero.m_HeroTalent_Point, Hero.m_HeroHpMax, Hero.m_HeroTalent.Single()));
            Assert.Null(TextFront.Find("Btn_OK")); // a talent owned: its OK button hides
            // The HP text follows the new maximum.
            Assert.Equal(Hero.m_HeroHp + "/" + Hero.m_HeroHpMax, Text("HPVal"));
            Assert.Null(TextFront.Find("MzTalentReady"));
            NoErrors();
        }

        [Fact]
        public void EveryCardOperationRouteReachesTheDeskOnceAfterRoomReloads()
        {
            NewRun();
            Call(12, 19); // CityManager: a treasure whose trigger opens the upgrade desk
            Assert.Equal(Lang(321), DeskTitle());
            Click("Btn_Return");
            Click("btn_Start");
            for (int i = 0; i < 3; i++) { Call(0, 0); PlayerLoop.RunSeconds(0.3f); } // leave a room: scene 3 reloads
            int gold = Hero.m_HeroGold;
            // The gold call still works after the scene reloads, so the maze handlers are live
            // again.
            Call(4, 10);
            Assert.Equal(gold + 10, Hero.m_HeroGold);

            // Each entry maps a call code to the localization id of the title the desk must show.
            var routes = new Dictionary<int, int> { { 7, 321 }, { 8, 320 }, { 9, 322 }, { 10, 323 }, { 11, 324 }, { 15, 325 }, { 16, 326 }, { 17, 327 }, { 18, 328 }, { 19, 371 }, { 24, 329 }, { 25, 330 }, { 26, 331 }, { 27, 332 } };
            foreach (var r in routes.Append(new KeyValuePair<int, int>(12, 321))) // 12: MazeManager's treasure trigger
            {
                // Code 12 needs 19 as its value, the treasure whose trigger opens the desk; all
                // other codes are sent 0.
                Call(r.Key, r.Key == 12 ? 19 : 0);
                Assert.Equal(Lang(r.Value), DeskTitle());
                // The desk is closed after each route, so the next route opens a fresh one.
                Click("Btn_Return");
            }
            NoErrors();
        }

        [Fact]
        public void MazeSkillUpgradesACardWhenItsCooldownIsFull()
        {
            Maze();
            Click("btn_MazeSkShow");
            var item = TextFront.Find("CardPrefab(Clone)#1").GetComponent<CardItem>();
            // The card's uid and config id are taken before the upgrade.
            int uid = item.Uid, cfg = item.CardCfgId;
            Click("CardPrefab(Clone)#1");
            Click("Btn_OK");
            // The upgraded card's config id is the old id plus 20000, and the skill's cooldown
            // drops to 0.
            Assert.Equal((cfg + 20000, 0), (Deck[uid].CardCfgId, Hero.m_MzSkill_CoolDown));
            Click("btn_MazeSkShow");
            // With the cooldown at 0, the skill button does not open the desk.
            Assert.False(Shows("UIMaze_CardUpDesk"));
            NoErrors();
        }

        [Fact]
        public void RunDeckTooltipAndNameForms()
        {
            NewRun();
            // Hovering the skill button shows the tooltip with text 285.
            Assert.True(TextFront.Hover("Btn_MzSk"));
            Assert.Equal(Lang(285), TextFront.Find("UITouchNotile").GetComponent<UITouchNotile>().text.text);
            Click("btn_Name"); // the pointer leaves the skill button
            Assert.False(Shows("UITouchNotile"));
            // `Type` puts "Ann" in the name input; the nation and OK clicks then save both.
            Assert.True(TextFront.Type("InpuText", "Ann"));
            Click("Nation_2");
            Click("btn_OK");
            Assert.Equal(("Ann", 2, "Ann"), (Game.C_SetData.PLayerName, Game.C_SetData.Nation, Text("HeroName")));

            Click("btn_Start");
            Click("btn_Desk");
            // The deck form shows one card control per deck card.
            Assert.Equal(Deck.Count, Count("CardPrefab(Clone)"));
            Click("Btn_TreaDesk");
            Assert.Equal(Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count, Count("TreaPrefab(Clone)"));
            Click("Btn_PetDesk");
            // The pet page shows the card configured for the hero's pet.
            Assert.Equal(Game.C_CfgData.DataCfg_Pets[Hero.m_PetId].ShowCard, CfgOf("CardPrefab(Clone)"));
            Click("Btn_BaseDesk");
            Assert.Equal(Hero.m_BaseCard, CfgOf("CardPrefab(Clone)"));
            Click("Btn_Ok");
            // The OK button closes the deck form.
            Assert.False(Shows("UICardDesk"));
            NoErrors();
        }
    }
}
