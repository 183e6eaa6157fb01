/*
 * Tests that drive a new run into a maze room and then into the battle scene through the text
 * front, and check the fight through `Game.C_TempData.Battle` and the two players in its
 * `List_Player`. `EnterBattle` clicks through the new-game screens, lets a `setTeams` callback
 * patch config tables, and then calls `EnterRoom`, which rewrites the first active maze area to
 * the wanted type and team before clicking it. Time moves only through `PlayerLoop`, in fixed or
 * half-second steps. Entities are read from under the `UnitSpawnData` battle transform, and the
 * sides are told apart by `Carp`: 1 is mine and -1 is the rival's, as `Keep(1)` and `Keep(-1)` are
 * used. Each test ends with `NoErrors`, so a battle that logged any error fails.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    /// <summary>Battles (scene 4) entered from a new run's maze: the fight, cards, triggers, the opponent, pet, win and loss.</summary>
    public class BattleTests
    {
        /// <summary>
        /// The battle is read again on each use, so after `EnterRoom` starts a second battle, `B`
        /// and `Me` refer to the new one.
        /// </summary>
        static Battle B => Game.C_TempData.Battle;
        /// <summary>
        /// Index 1 is the player's side and index 0 the opponent's; every hand, mana and
        /// played-card check below depends on this order.
        /// </summary>
        static BattlePlayer Me => B.List_Player[1];
        static BattlePlayer Ai => B.List_Player[0];
        static string Lang(int id) => Game.C_Localization.GetLanguageTxt(id);

        /// <summary>A new run of hero 1 with the pet picked (1 wolf, 2 owl), the city, the maze and a room of that kind.</summary>
        static void EnterBattle(int pet = 1, MazeAreaType type = MazeAreaType.Monster, int team = 1, Action setTeams = null)
        {
            // `StartGame` makes a fresh save folder, so each battle comes from a new program with
            // no earlier run.
            StartGame();
            // The clicks go in order: new game, the hero start, the pet's card (its `#n` picks the
            // nth control of that name), the second start button, then the city's start into the
            // maze.
            foreach (var n in new[] { "btn_NewGame", "Btn_Start", "CardPrefab(Clone)#" + pet, "Btn_Start#2", "btn_Start" }) Click(n);
            // This runs after the maze is shown but before any room is entered, so table edits
            // made here are in place when the battle builds its units, decks and opening hand.
            setTeams?.Invoke();
            EnterRoom(type, team);
        }

        static void EnterRoom(MazeAreaType type, int team)
        {
            GameObject g;
            // Area controls are walked by their text-front index until one is not found.
            for (int n = 1; (g = TextFront.Find("m_MazeArea(Clone)#" + n)) != null; n++)
            {
                var t = g.GetComponent<UIMazeAreaItem>().areaItemMzaeTile;
                var area = Game.C_PlayerData.Maze.mazeMapData.Array_MazeArea[t.X][t.Y];
                // Only an area in the Activate state can be entered; all others are skipped.
                if (area.AreaState != MazeAreaState.Activate) continue;
                (area.AreaId, area.AreaType, area.Team) = ((int)type, type, team);   // area id = its type (tables)
                // The area data has already been rewritten, so the room that loads is of the
                // requested type and team; the break makes sure only the first active area is
                // entered.
                Click("m_MazeArea(Clone)#" + n);
                break;
            }
            // Scene 4 is the battle; this fails if no active area was found or the click did not
            // start a fight.
            Assert.Equal(4, Game.C_Scene.SceneId);
        }

        static EntityBaseData[] Entities() =>
            ((UnitSpawnData)UnityEngine.Object.FindObjectOfType(typeof(UnitSpawnData))).m_BattleTra.gameObject.GetComponentsInChildren<EntityBaseData>(true);
        /// <summary>
        /// `Single` throws unless exactly one hero entity has that `Carp`, so each use also checks
        /// that the side has one keep.
        /// </summary>
        static EntityBaseData Keep(int carp) => Entities().Single(e => e.Type == Enum_UnitType.Hero && e.Carp == carp);

        static string HandCard(Func<Cfg_Card, bool> match)
        {
            GameObject g;
            // Controls whose card has `Uid` 0 are passed over. The first card in text-front order
            // whose config matches wins, and null comes back when none do, which makes the
            // following `Drag` fail.
            for (int n = 1; (g = TextFront.Find("CardPrefab(Clone)#" + n)) != null; n++)
                if (g.GetComponent<DragableCard>() is DragableCard d && d.Uid != 0 && match(Game.C_CfgData.DataCfg_Card[d.CfgId])) return "CardPrefab(Clone)#" + n;
            return null;
        }

        static void RunUntilEnd(float seconds = 120)
        {
            // At most `seconds * 2` half-second steps run: 240 with the default of 120. The loop
            // stops at the first step after which `GameEnd` is set.
            for (int i = 0; i < seconds * 2 && !B.GameEnd; i++) PlayerLoop.RunSeconds(0.5f);
            Assert.True(B.GameEnd);
        }

        [Fact]
        public void StrongerTeamWinsAndTheRunGoesBackToTheMazeAward()
        {
            // three ogres in the three goblins' lanes: they fight them, then go on to the keep
            EnterBattle(setTeams: () => Game.C_CfgData.DataCfg_Teams[1].Player = new[] { 0, 0, 0, 0, 0, 0, 0, 0, 7103, 7103, 7103 });
            // The team's `Player` array holds 7103 only in its last three slots, and exactly these
            // three appear as my side's units, in that order.
            Assert.Equal(new[] { 7103, 7103, 7103 }, Entities().Where(e => e.Carp == 1 && e.Type == Enum_UnitType.Unit).Select(e => e.CfgId));
            // This is read before the fight so the end check can expect exactly one more battle in
            // the count.
            int battles = Game.C_PlayerData.Play.playSaveData.GameSumBattle;
            PlayerLoop.RunSeconds(12f);
            // After twelve seconds the ogres have killed every goblin (7101), as the test's
            // opening comment sets up.
            Assert.DoesNotContain(Entities(), e => e.CfgId == 7101);
            RunUntilEnd();
            Assert.True(Keep(-1).GetComponent<EntityUnderFireData>().Hp <= 0);
            // The keep's hp at the end of the battle is what the run's saved hero hp must equal
            // once the scene is back in the maze.
            int hp = Keep(1).GetComponent<EntityUnderFireData>().Hp;
            PlayerLoop.RunSeconds(4f);
            Assert.True(Game.C_Scene.SceneId == 3 && Shows("UIMaze_Treasure"));   // the room's award
            // Both values are compared as one tuple, so a wrong hp and a missed battle count fail
            // in the same assert.
            Assert.Equal((hp, battles + 1), (Game.C_PlayerData.Hero.heroSaveData.m_HeroHp, Game.C_PlayerData.Play.playSaveData.GameSumBattle));

            PassAward();   // the award first: the continue button shows once it is taken
            Click("Btn_GoOn");
            // `EnterRoom` enters whatever area is active after the first one was finished; the new
            // battle must start unpaused and not ended.
            EnterRoom(MazeAreaType.Monster, 1);   // the next battle starts afresh
            Assert.False(B.GameEnd || B.Pause);
            // Mana max begins at 1 in every battle; the next test shows it grow to 2 after ten
            // seconds.
            Assert.Equal(1, Me.M_ManaMax);
            NoErrors();
        }

        [Fact]
        public void CardsPayTheirManaLandWhereDroppedAndAreRefusedWhenManaIsShort()
        {
            EnterBattle();
            // The greeting is the localized `Des` of the first dialogue listed for team 1, looked
            // up through the dialogue table.
            Assert.Contains(Lang(Game.C_CfgData.DataCfg_Dialogue[Game.C_CfgData.DataCfg_Teams[1].Dialogue[0]].Des), TextFront.Screen());   // the team's greeting
            PlayerLoop.RunSeconds(10f);   // mana 2: every card of deck 1 is playable
            Assert.Equal(2, Me.M_Mana);
            // Each pass plays one affordable card. It checks that the cost was paid, that the hand
            // shrank by one, and that the card's unit landed within one unit of x of the enemy
            // keep.
            while (Me.M_Mana > 0)
            {
                var name = HandCard(c => c.Cost <= Me.M_Mana && c.Type != 4);   // not the draw card: the hand stays countable
                var cfg = Game.C_CfgData.DataCfg_Card[TextFront.Find(name).GetComponent<DragableCard>().CfgId];
                int mana = Me.M_Mana, hand = Me.M_List_Cards_Hand.Count;
                // The screen point 1860,717 is where the enemy keep is drawn; `Drag` returns false
                // if the card could not be dragged.
                Assert.True(TextFront.Drag(name, 1860, 717));   // onto the enemy keep
                // One step lets the drop be handled before mana and hand are read.
                PlayerLoop.Step();
                Assert.Equal((mana - cfg.Cost, hand - 1), (Me.M_Mana, Me.M_List_Cards_Hand.Count));
                // `Last` takes the newest entity of the card's first entity id on my side, which
                // is the one this drop spawned.
                var cast = Entities().Last(e => e.CfgId == cfg.Entity[0] && e.Carp == 1);
                Assert.InRange(cast.transform.position.x - Keep(-1).transform.position.x, -1f, 1f);
            }
            // With mana at 0 after the loop, any card costing more than 0 must be refused.
            var dear = HandCard(c => c.Cost > 0);
            int left = Me.M_List_Cards_Hand.Count;
            Assert.True(TextFront.Drag(dear, 1860, 717));
            PlayerLoop.Step();
            // A refused card leaves both mana at 0 and the hand count unchanged.
            Assert.Equal((0, left), (Me.M_Mana, Me.M_List_Cards_Hand.Count));
            Assert.Contains(Lang(1001), TextFront.Screen());   // not enough mana

            // `Btn_Pase` toggles the pause; the lose button is shown only while paused.
            Click("Btn_Pase");
            Assert.True(B.Pause);
            Assert.NotNull(TextFront.Find("Btn_Lose"));
            int hp = Keep(1).GetComponent<EntityUnderFireData>().Hp;
            // Three seconds pass while paused, and my keep's hp must not change, so nothing
            // attacks during a pause.
            PlayerLoop.RunSeconds(3f);
            Assert.Equal(hp, Keep(1).GetComponent<EntityUnderFireData>().Hp);
            Click("Btn_Pase");
            Assert.False(B.Pause);
            // The second click resumes the battle and hides the lose button again.
            Assert.Null(TextFront.Find("Btn_Lose"));
            NoErrors();
        }

        [Fact]
        public void TriggeredEnginesDrawAndGrowManaEveryTenSecondsAndTheOpponentPlays()
        {
            EnterBattle();
            Assert.Equal(4, Me.M_List_Cards_Hand.Count);   // the opening hand: 9001 fires four times
            PlayerLoop.RunSeconds(1f);
            // Within one second of starting, the opponent has played at least one card.
            Assert.NotEmpty(Ai.M_List_Cards_Ues);   // the opponent plays in its first second
            var played = Game.C_CfgData.DataCfg_Card[Ai.M_List_Cards_Ues[0].CfgId];
            // The opponent starts with 1 mana like me, so after one play it holds 1 minus that
            // card's cost.
            Assert.Equal(1 - played.Cost, Ai.M_Mana);
            // Three cards are left: the four of the opening hand minus the one played.
            Assert.Equal(3, Ai.M_List_Cards_Hand.Count);
            Assert.Contains(Lang(played.Name), TextFront.Screen());   // shown as the opponent's card
            // The draw pile is counted before ten seconds pass, so the draw can be checked as one
            // card moving from desk to hand.
            int desk = Me.M_List_Cards_Desk.Count;
            PlayerLoop.RunSeconds(10f);
            // After ten seconds, one card has moved from desk to hand (4 to 5) and mana max has
            // grown from 1 to 2.
            Assert.Equal((5, desk - 1, 2), (Me.M_List_Cards_Hand.Count, Me.M_List_Cards_Desk.Count, Me.M_ManaMax));
            NoErrors();
        }

        [Fact]
        public void OpponentsBaseCardsLandOnMyKeepWhenIHaveNoUnits()
        {
            // a rival with no units and no deck: it draws and plays only its base card (Spark, aimed at my units)
            EnterBattle(setTeams: () => { var t = Game.C_CfgData.DataCfg_Teams[1]; t.Monster = t.Monster_Ex = t.Scroll_1 = new[] { 0 }; });
            // The keep component is taken once; its `Hp` is read after the opponent has played.
            var keep = Keep(1).GetComponent<EntityUnderFireData>();
            PlayerLoop.RunSeconds(2f);
            Assert.NotEmpty(Ai.M_List_Cards_Ues);
            // Every card the rival played is its base card, since the patched team gave it nothing
            // else.
            Assert.All(Ai.M_List_Cards_Ues, c => Assert.Equal(Ai.M_BaseCard, c.CfgId));
            var spark = Game.C_CfgData.DataCfg_Entity[Game.C_CfgData.DataCfg_Card[Ai.M_BaseCard].Entity[0]];
            // Each Spark hits my keep once for its `Attack`. For example, with three plays and an
            // `Attack` of 5, the keep holds `HpMax` minus 15.
            Assert.Equal(keep.HpMax - Ai.M_List_Cards_Ues.Count * spark.Attack, keep.Hp);
            NoErrors();
        }

        [Fact]
        public void OwlPetDiscoversACardAndTheEliteRoomShowsTheTutorial()
        {
            // Pet 2 is the owl, and the room is elite with team 2.
            EnterBattle(pet: 2, type: MazeAreaType.Elite, team: 2);
            PlayerLoop.RunSeconds(1f);
            // The tutorial form shows within the first second and pauses the battle.
            Assert.True(Shows("UIBattle_NewPlayer") && B.Pause);
            // Three clicks on the background page through the tutorial and close it.
            for (int i = 0; i < 3; i++) Click("Btn_BG");
            Assert.False(Shows("UIBattle_NewPlayer") || B.Pause);
            PlayerLoop.Step();   // the elite has played its pet, on the field by then: its body and button are gone
            Assert.False(B.AiPlayPet);
            // The rival's pet show entity, if any is left, must be inactive once the pet has been
            // played.
            Assert.DoesNotContain(Entities(), e => e.Carp == -1 && e.CfgId == Game.C_CfgData.DataCfg_Pets[Ai.M_Pet].ShowEntity && e.gameObject.activeInHierarchy);
            Assert.Null(TextFront.Find("ClickBtn#2"));

            int hand = Me.M_List_Cards_Hand.Count;
            // `ClickBtn` is my pet's button; using it opens the discovery offer and pauses the
            // battle.
            Click("ClickBtn");
            Assert.True(Shows("UIBattle_Discovery") && B.Pause);
            // The offer's cards are read from the form's card panel, inactive ones included.
            var offer = Form<UIBattle_Discovery>().CardPanel.gameObject.GetComponentsInChildren<CardItem>(true);
            Assert.Equal(3, offer.Length);
            // The text-front index of the second offered card is found by comparing game objects
            // for n from 1 to 30, because other controls share the name.
            Click(offer[1].name + "#" + Enumerable.Range(1, 30).First(n => TextFront.Find(offer[1].name + "#" + n) == offer[1].gameObject));
            Assert.False(Shows("UIBattle_Discovery") || B.Pause);
            // The chosen card is appended as the last card of my hand, so the hand grows by one.
            Assert.Equal((hand + 1, offer[1].CardCfgId), (Me.M_List_Cards_Hand.Count, Me.M_List_Cards_Hand.Last().CfgId));
            // Using the pet sets its saved cooldown to 0.
            Assert.Equal(0, Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown);
            NoErrors();
        }

        /// <summary>
        /// `FindObjectOfType` returns the first loaded object of type T; the cast fails if none
        /// exists.
        /// </summary>
        static T Form<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

        [Theory]
        [InlineData(200, 1)]   // draw: my base card
        [InlineData(207, 0)]   // steal: the rival's base card
        public void DrawOrStealOfATypeNoDeckHoldsGivesTheBaseCardAtDoubleStats(int attackType, int baseOf)
        {
            // the opening hand's four cards asked of a type no deck holds, at double stats: the base card comes
            EnterBattle(setTeams: () => { var e = Game.C_CfgData.DataCfg_Entity[9001]; (e.AttackType, e.Attack_Val_1, e.Attack_Val_3) = (attackType, 99, 100); });
            // `baseOf` is an index into `List_Player`: 1 takes my base card and 0 the rival's.
            int id = B.List_Player[baseOf].M_BaseCard;
            // All four opening cards must be that base card with `AddAttack` equal to the card's
            // own configured `Attack`, which the test reads as doubled stats.
            Assert.Equal(4, Me.M_List_Cards_Hand.Count(c => c.CfgId == id && c.AddAttack == Game.C_CfgData.DataCfg_Card[id].Attack));
            NoErrors();
        }

        [Fact]
        public void BlessedCardSpawnsItsBlessingOnceAndUnitsKeptAtDeathAllOutliveTheirUnit()
        {
            // a blessing's entity list padded with zero; each goblin carries two drums that stay when it dies; ogres kill the goblins
            EnterBattle(setTeams: () =>
            {
                // The blessing card 21000 now lists entity 8010 followed by a 0.
                Game.C_CfgData.DataCfg_Card[21000].Entity = new[] { 8010, 0 };
                // Each goblin carries two 7201 sub-entities, and `DeadUp` 1 on 7201 keeps them
                // alive after their goblin dies.
                Game.C_CfgData.DataCfg_Entity[7101].SubEntity = new[] { 7201, 7201 };
                Game.C_CfgData.DataCfg_Entity[7201].DeadUp = 1;
                Game.C_CfgData.DataCfg_Teams[1].Player = new[] { 0, 0, 0, 0, 0, 0, 0, 0, 7103, 7103, 7103 };
            });
            PlayerLoop.RunSeconds(1f);
            // Every card in hand carries the blessing, so whichever card is played spawns it.
            Me.M_List_Cards_Hand.ForEach(c => c.Bless = 21000);
            Assert.True(TextFront.Drag(HandCard(c => c.Cost <= Me.M_Mana && c.Type != 4), 1860, 717));
            PlayerLoop.Step();
            // The blessing entity appears exactly once, even though the played card also spawns
            // its own unit.
            Assert.Single(Entities(), e => e.CfgId == 8010);
            // Every child of the battle transform has an `EntityBaseData`, so no empty object was
            // made for the 0 id.
            Assert.All(Form<UnitSpawnData>().m_BattleTra.Cast<Transform>(), t => Assert.NotNull(t.GetComponent<EntityBaseData>()));   // nothing spawned for the zero
            // The drums are counted while the goblins still live; after the ogres kill the
            // goblins, the count must be the same.
            int drums = Entities().Count(e => e.CfgId == 7201);
            PlayerLoop.RunSeconds(12f);
            Assert.DoesNotContain(Entities(), e => e.CfgId == 7101);
            Assert.Equal(drums, Entities().Count(e => e.CfgId == 7201));
            NoErrors();
        }

        [Fact]
        public void CopyingTheRivalsHandReplacesMineOnScreen()
        {
            EnterBattle();
            var insight = Game.C_CfgData.DataCfg_Entity[8004];
            (insight.AttackType, insight.Attack_Val_1) = (206, -1);   // Insight copies the rival's hand in place of mine
            PlayerLoop.RunSeconds(10f);
            // This finds the on-screen hand object whose card config is 1004, the card that uses
            // Insight.
            var card = Form<UIBattle_UI>().List_CardsHand.First(g => g.GetComponent<DragableCard>().CfgId == 1004);
            // The text-front index of that object is searched for among the first ten card
            // controls.
            Assert.True(TextFront.Drag("CardPrefab(Clone)#" + Enumerable.Range(1, 10).First(n => TextFront.Find("CardPrefab(Clone)#" + n) == card), 1860, 717));
            PlayerLoop.RunSeconds(10.5f);   // and a draw after it
            var shown = Form<UIBattle_UI>().List_CardsHand.Select(g => g.GetComponent<DragableCard>().Uid);
            // The `Uid`s shown on screen, in order, must equal the data hand's `UId`s, so the
            // replaced hand and the later draw are both drawn.
            Assert.Equal(Me.M_List_Cards_Hand.Select(c => c.UId), shown);
            NoErrors();
        }

        [Fact]
        public void LossOffersGiveUpWhichEndsTheRunWithScoreAndSavedLog()
        {
            EnterBattle();
            // Log and loss counts are taken before the fight, so each can be expected to grow by
            // exactly one.
            int logs = Game.C_PlayerData.Logs.List_LogRecordData.Count, loses = Game.C_PlayerData.Play.playSaveData.GameSumLose;
            // Without any play from me, the default team brings my keep down within the 120-second
            // limit.
            RunUntilEnd();
            Assert.True(Keep(1).GetComponent<EntityUnderFireData>().Hp <= 0);
            Assert.True(Shows("UIGameEndSelet"));
            // Giving up on the choice form goes straight to the end form.
            Click("Btn_Lose");   // give up
            Assert.True(Shows("UIGameEnd"));
            Assert.False(Shows("UIGameEndSelet") || Shows("UIBattle_UI"));   // covered: their give-up cannot run the defeat again
            Assert.Contains(Lang(400), TextFront.Screen());   // defeat
            Assert.Equal((logs + 1, loses + 1), (Game.C_PlayerData.Logs.List_LogRecordData.Count, Game.C_PlayerData.Play.playSaveData.GameSumLose));
            Assert.True(Tools.ExistPersistentData("SaveLogs") && !Tools.ExistPersistentData("SaveHero"));   // island 1: the run is over
            Click("Btn_GoOn");
            // After continuing, the screen shows the score sum.
            Assert.Contains("ScoreSum", TextFront.Screen());
            NoErrors();
        }

        [Fact]
        public void GiveUpThatReachesTheTopLevelShowsItsCardOnce()
        {
            EnterBattle();
            Game.C_PlayerData.Play.playSaveData.HeroExp[1] = 290;   // the top level is 300; the loss brings 60
            // Posting `GameEnd` with `Lose` skips the fight and opens the same choice as a real
            // loss.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.GameEnd, new KeyValuesUpdate("Lose", 1));   // my keep falls
            Click("Btn_Lose");
            Click("Btn_GoOn");
            var end = Form<UIGameEnd>();
            // The award plane shows because the loss's experience reaches the top level.
            Assert.True(end.AwardPlane.gameObject.activeSelf);
            Click("Btn_Get");
            // Two seconds after taking the award, the plane is closed and the return button is on
            // screen.
            PlayerLoop.RunSeconds(2f);
            Assert.False(end.AwardPlane.gameObject.activeSelf);
            Assert.NotNull(TextFront.Find("Btn_Return"));
            NoErrors();
        }
    }
}
