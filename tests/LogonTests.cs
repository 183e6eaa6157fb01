/*
 * Tests for the logon menu that start a fresh program with `Harness.StartGame`, set unlocks and
 * currencies directly in `PlaySaveData`, and then click through the menus. They check refusals by
 * localization id, the save files, and form fields. Restarts with `keepSaves: true` run the
 * program again on the same save folder to check what lasts. The last test launches the built
 * program as a separate `dotnet` process, sends it text-front commands on standard input, and
 * reads the screen it prints.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    /// <summary>The logon menu (scene 1): new run, continue, talents, collections, settings, records, shop, exit.</summary>
    public class LogonTests
    {
        /// <summary>
        /// The live play save is edited before clicking, so the menus opened afterwards see the new
        /// values.
        /// </summary>
        static PlaySaveData Play => Game.C_PlayerData.Play.playSaveData;
        static bool Says(int id) => TextFront.Screen().Contains(Game.C_Localization.GetLanguageTxt(id));
        static bool On(string name) => TextFront.Find(name) != null;
        static T Form<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

        /// <summary>
        /// Each name is clicked in turn, and each click runs 0.2 seconds of play.
        /// </summary>
        static void Pick(params string[] names) { foreach (var n in names) Click(n); }

        [Fact]
        public void NewRunWritesSavesAppliesTalentsAndTreasuresAndOpensCity()
        {
            StartGame();
            // A fresh save has no run, so the continue button is not shown.
            Assert.False(On("btn_Return"));
            Play.UnLockTalent.Add(3); // learnt earlier
            Pick("btn_NewGame", "Btn_Hero2");
            Assert.True(Says(1003)); // locked hero
            // This picks the second pet card and opens the deck view before the deck is chosen.
            Pick("Btn_Start", "CardPrefab(Clone)#2", "Btn_ShowDeck");
            Assert.True(Shows("UIMaze_CardUpDesk"));
            Pick("Btn_Ok", "DeckPrefab(Clone)#2");
            Assert.True(Says(1112)); // locked deck: the first stays picked
            Click("Btn_Start#2");
            Assert.Equal(2, Game.C_Scene.SceneId);
            var hero = Game.C_PlayerData.Hero.heroSaveData;
            // The run starts with hero 1, pet 11 and deck 1, since hero 2 and deck 2 were refused.
            Assert.Equal((1, 11, 1), (hero.m_HeroId, hero.m_PetId, hero.m_DeckId));
            // A new run writes the hero, deck and treasure saves.
            Assert.True(new[] { "SaveHero", "SaveDesk", "SaveTrea" }.All(Tools.ExistPersistentData));
            var trea = Game.C_CfgData.DataCfg_Treasure[Game.C_CfgData.DataCfg_Hero[1].IniTreasure[0]];
            // The hero's first starting treasure adds its battle attribute value.
            Assert.Equal(trea.BattleAttVal[0], hero.m_HeroBatleAtt[(Enum_HeroBattleAtt)trea.BattleAttType[0]]);
            var talent = Game.C_CfgData.DataCfg_Talent[3];
            // Talent 3, unlocked before the run, is applied to the hero's maze attribute.
            Assert.Equal(talent.AttVal[0], hero.m_HeroMazeAtt[(Enum_HeroMazeAtt)talent.AttType[0]]);
            NoErrors();
        }

        [Fact]
        public void PetsUnlockOrUpgradeWithGoldRAndRefuseWhenShort()
        {
            StartGame();
            Play.Gold_R = 40; // upgrade of pet 10 costs 60, unlock of pet 12 costs 30
            // The 60-gold upgrade is refused with text 1113, and `Gold_R` stays at 40.
            Pick("btn_NewGame", "Btn_Start", "Btn_Pet1");
            Assert.True(Says(1113));
            Assert.Equal(40, Play.Gold_R);
            Click("Btn_Pet3");
            // Unlocking pet 12 costs 30, which leaves 10 of the 40.
            Assert.Equal(10, Play.Gold_R);
            Assert.Contains(12, Play.UnLockPets);
            // The unlock is written to the play save at once.
            Assert.Contains("\"UnLockPets\":[12]", Tools.LoadPersistentData("SavePlay"));
            NoErrors();
        }

        [Fact]
        public void SeedAndDifficultyOnceTheHeroHasALevel()
        {
            StartGame();
            // A hero level of 1 unlocks the seed and difficulty controls.
            Play.HeroGameLevel[1] = 1;
            Pick("btn_NewGame", "Btn_SetSeed", "Btn_OK"); // nothing typed: no seed
            Assert.Equal("", Form<UISeletHero>().seedShowText.text);
            Click("Btn_SetSeed");
            Assert.True(TextFront.Type("InpuText", "12345"));
            Pick("Btn_OK", "Btn_UpType", "Btn_Start", "CardPrefab(Clone)#1", "Btn_Start#2");
            var hero = Game.C_PlayerData.Hero.heroSaveData;
            // The typed seed is kept, the automatic seed is off, and `Btn_UpType` has raised the
            // level to 1.
            Assert.Equal((12345UL, false, 1), (hero.m_IniSeed, hero.m_AutoIniSeed, hero.m_GameHeroLevel));
            NoErrors();
        }

        [Fact]
        public void ContinueReopensTheRunWhereItStood()
        {
            StartGame();
            Pick("btn_NewGame", "Btn_Start", "CardPrefab(Clone)#1", "Btn_Start#2");
            // The restart keeps the saves, so continue reopens the city.
            StartGame(keepSaves: true);
            Click("btn_Return");
            Assert.Equal(2, Game.C_Scene.SceneId);
            Click("btn_Start");
            Assert.Equal(3, Game.C_Scene.SceneId);
            // After entering the maze, a second restart's continue opens the maze.
            StartGame(keepSaves: true);
            Click("btn_Return");
            Assert.Equal(3, Game.C_Scene.SceneId);
            NoErrors();
        }

        [Fact]
        public void TalentsNeedPrerequisitesAndApples()
        {
            StartGame();
            // Two apples are given, enough for two talents.
            Play.Apple = 2;
            Pick("Btn_Talent", "Talent_Item_2", "Btn_OK");
            // Talent 2 is refused with text 1105 while talent 1 is missing.
            Assert.True(Says(1105));
            Pick("Talent_Item_1", "Btn_OK");
            // Talent 1 costs one apple and unlocks the decks it opens.
            Assert.Equal(1, Play.Apple);
            Assert.Contains(Game.C_CfgData.DataCfg_Talent[1].OpenCards, Play.UnLockDeck);
            // The apple marker is shown while an apple is left and hidden at 0.
            Assert.True(Form<UILogon>().apple.gameObject.activeSelf);
            Pick("Talent_Item_3", "Btn_OK");
            // Talent 3 is refused with text 1106.
            Assert.True(Says(1106));
            Pick("Talent_Item_2", "Btn_OK");
            Assert.Equal(new[] { 1, 2 }, Play.UnLockTalent);
            Assert.False(Form<UILogon>().apple.gameObject.activeSelf);
            Assert.Contains("\"UnLockTalent\":[1,2]", Tools.LoadPersistentData("SavePlay"));
            NoErrors();
        }

        [Fact]
        public void CollectionsListEveryPageWithLockedOnesMarked()
        {
            StartGame();
            bool locked = false;
            Click("btn_Cards");
            // Each card page must show as many children as its setting's `ValArray` lists.
            foreach (var (btn, id) in new[] { ("Btn_Class1", 11001), ("Btn_Class2", 11002), ("Btn_Class3", 11003), ("Btn_Class4", 11004), ("Btn_Class0", 11010), ("Btn_ClassOther", 11011) })
            {
                Click(btn);
                Assert.Equal(Game.C_CfgData.DataCfg_Setting[id].ValArray.Length, Form<UIAllCardDesk>().CardPanel.childCount);
                // The locked text 146 must appear on at least one page.
                locked |= Says(146);
            }
            Pick("Btn_Ok", "btn_Treasure");
            foreach (var (btn, id) in new[] { ("Btn_Class1", 12001), ("Btn_Class2", 12002), ("Btn_Class3", 12003), ("Btn_Class4", 12004), ("Btn_ClassOther", 12005) })
            {
                Click(btn);
                // Treasure pages are counted the same way against their own settings.
                Assert.Equal(Game.C_CfgData.DataCfg_Setting[id].ValArray.Length, Form<UIAllTreaDesk>().CardPanel.childCount);
            }
            Assert.Equal(-280, Form<UIAllTreaDesk>().ScrollPanel.GetComponent<RectTransform>().offsetMin.y); // eight relics: two rows, the second scrolled to
            Assert.True(locked);
            NoErrors();
        }

        [Fact]
        public void SettingsKeepOrRevertAndHoldAfterRestart()
        {
            StartGame();
            Click("btn_Setting");
            // Dragging to 0,0 and then closing undoes the change, so the sound volume stays at 1.
            TextFront.Drag("SoundVolume", 0, 0);
            Click("btn_Closed");
            Assert.Equal(1f, Game.C_Audio.SoundVolume);
            Click("btn_Setting");
            // Dragging the music slider to x 960 gives a music volume of 50.
            TextFront.Drag("MusicVolume", 960, 0);
            Pick("btn_cn", "btn_OK");
            PlayerLoop.RunSeconds(0.5f);
            Assert.True(Shows("UILogon"));
            StartGame(keepSaves: true);
            // After the restart, the language, the music change and the untouched sound volume all
            // hold.
            Assert.Equal((Enum_Language.cn, 50, 100), (Game.C_SetData.Language, Game.C_SetData.MusicVolume, Game.C_SetData.SoundVolume));
            Click("Btn_Talent");
            // The talent form shows talent 1's name in the cn text of the language table.
            Assert.Contains(Game.C_CfgData.DataCfg_Language[Game.C_CfgData.DataCfg_Talent[1].Name].cn, TextFront.Screen());
            NoErrors();
        }

        [Fact]
        public void RecordsShowLogsAchievementsAndTeams()
        {
            StartGame();
            Pick("btn_NewGame", "Btn_Start", "CardPrefab(Clone)#1", "Btn_Start#2");
            // The run is saved as a lost run's log before restarting.
            Game.C_PlayerData.Logs.SaveLogsData(false, 60, 0); // as a lost run's end does
            Play.UnLockAchieve.Add(3);
            Play.UnLockTeam.Add(2);
            Game.C_PlayerData.Play.SavePlayData();
            StartGame(keepSaves: true);
            Pick("btn_Record", "btnShow");
            Assert.True(Shows("UILogsDataShow"));
            Pick("Btn_Ok#2", "Btn_Achieve");
            var panel = Form<UIRecordDesk>().LogsPanel;
            Assert.Equal(Game.C_CfgData.DataCfg_Achieve.Count, panel.childCount);
            // Achievement 3 is unlocked and shown finished in the first row; the second row is not
            // finished.
            Assert.True(panel.GetChild(0).GetComponent<AchieveRecordItem>().FilishImage.gameObject.activeSelf);
            Assert.False(panel.GetChild(1).GetComponent<AchieveRecordItem>().FilishImage.gameObject.activeSelf);
            Click("Btn_Monster");
            // Unlocking team 2 marks the first monster record as finished.
            Assert.True(panel.GetChild(0).GetComponent<MonsterRecordItem>().FilishImage.gameObject.activeSelf);
            NoErrors();
        }

        [Fact]
        public void HeroShopAndDlcStayClosed()
        {
            StartGame();
            Click("btn_NewGame");
            Assert.Equal(1, Game.GameMod);
            Assert.False(On("Btn_Shop") || On("Btn_DLC"));
            // The `Steamworks` layer reports no DLC.
            Assert.Equal(0, Steamworks.SteamApps.GetDLCCount());
            Assert.Empty(Play.HeroShop);
            NoErrors();
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            // Binding port 0 gets a port that was free a moment ago; it is released so the rank
            // server address points at it.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var start = new ProcessStartInfo("dotnet", typeof(WELRINOR.Start.Boot).Assembly.Location)
            { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            // The save folder is named after the port, so separate runs of the test do not share
            // it.
            start.Environment["WELRINOR_SAVE_DIR"] = Path.Combine(Path.GetTempPath(), "welrinor-exit-" + port);
            start.Environment["WELRINOR_RANK_SERVER"] = "http://127.0.0.1:" + port;
            using var p = Process.Start(start);
            // The exit command comes first; the setting click after it must never open its form.
            p.StandardInput.Write("click btn_Exit\nclick btn_Setting\n");
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            // The process has sixty seconds to exit on its own.
            Assert.True(p.WaitForExit(60000));
            Assert.Contains("[UILogon]", output);
            Assert.DoesNotContain("[UISetting]", output);
            // The program ends with a nonzero exit code.
            Assert.NotEqual(0, p.ExitCode);
        }
    }
}
