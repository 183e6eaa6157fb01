using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    /// <summary>Island 4 and the arena, against the stand-in rank server on a port of each test's own.</summary>
    public class RankTests : IDisposable
    {
        readonly int port;

        /// <summary>
        /// Each test gets a free port of its own, set before the game starts so its network reads
        /// it.
        /// </summary>
        public RankTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Environment.SetEnvironmentVariable("WELRINOR_RANK_SERVER", "http://127.0.0.1:" + port);
        }

        public void Dispose() => RankServer.Stop();

        /// <summary>A new run that ended on island 2 with score 120: its log saved and island 4 active, then the main city (as UIGameEnd's return does).</summary>
        static void EnterIsland4()
        {
            NewRun(7);
            // This logged score of 120 is what the board later shows for the run.
            Game.C_PlayerData.Logs.SaveLogsData(false, 120, 0);
            Game.C_PlayerData.City.cityMapData.InToCityIsLand(4);
            Game.C_PlayerData.City.SaveCityData();
            Game.C_Scene.LoadScene((int)SceneId.CityScene);
            PlayerLoop.RunSeconds(1f);
        }

        /// <summary>The board as the game asks for it.</summary>
        static List<PlayerRankData> Board()
        {
            string got = null;
            Game.C_Network.GetRank(1, 20, s => got = s, s => got = s);
            // Waits up to 100 frames for either callback; if neither came, deserializing null
            // throws.
            for (int i = 0; i < 100 && got == null; i++) PlayerLoop.Step();
            return JsonConvert.DeserializeObject<GetRankData>(got).data.ranks;
        }

        /// <summary>
        /// Keeps the text before the first '#'.
        /// </summary>
        static string Text(int id) => Game.C_Localization.GetLanguageTxt(id).Split('#')[0];

        [Fact]
        public void Island4ShowsErrorThenRetrySeedsBoardAndPostsTheRun()
        {
            EnterIsland4();   // no server yet
            string screen = TextFront.Screen();
            Assert.Contains(Text(806), screen);
            Assert.Contains("btn_Net", screen);
            Assert.DoesNotContain("btn_Start", screen);

            RankServer.Start(port);
            Click("btn_Net");
            PlayerLoop.RunSeconds(1f);
            screen = TextFront.Screen();
            Assert.Contains(Text(805), screen);
            Assert.Contains("btn_Start", screen);
            Assert.DoesNotContain("btn_Net", screen);
            var board = Board();
            var seeds = JsonConvert.DeserializeObject<List<PlayerRankData>>(Tools.LoadRankData());
            // The board is the seed players plus this run.
            Assert.Equal(seeds.Count + 1, board.Count);
            Assert.Equal(120, board.Single(p => p.uid.StartsWith(Game.C_PlayerData.Play.playSaveData.SysUId)).score);
            Assert.Equal(120, Game.C_PlayerData.Hero.heroSaveData.m_SumFightScore);
            NoErrors();
        }

        [Fact]
        public void UploadSendsTheRunAsAJsonBody()
        {
            StartGame();
            var l = new HttpListener();   // a server that reads the body as JSON, as the real one does
            l.Prefixes.Add("http://127.0.0.1:" + port + "/");
            l.Start();
            string body = null;
            var serve = System.Threading.Tasks.Task.Run(() => { var c = l.GetContext(); body = new System.IO.StreamReader(c.Request.InputStream).ReadToEnd(); c.Response.Close(); });
            // The ampersand would split a form-encoded body, but a JSON body keeps it whole.
            Game.C_Network.RequestPost(new UpRankData { data = new PlayerRankData { uid = "me", uname = "A & B", score = 120 } }, null, null);
            serve.Wait();
            l.Close();
            Assert.Equal("A & B", JsonConvert.DeserializeObject<UpRankData>(body).data.uname);
        }

        /// <summary>Clicks the active room of that type on the maze map.</summary>
        static void Room(MazeAreaType type)
        {
            // No upper bound: when no active room of that type exists, Find returns null and the
            // loop throws.
            for (int i = 1; ; i++)
            {
                var tile = TextFront.Find("m_MazeArea(Clone)#" + i).GetComponent<UIMazeAreaItem>().areaItemMzaeTile;
                var area = Game.C_PlayerData.Maze.mazeMapData.Array_MazeArea[tile.X][tile.Y];
                if (area.AreaType == type && area.AreaState == MazeAreaState.Activate) { Click("m_MazeArea(Clone)#" + i); return; }
            }
        }

        static int MyScore() => Board().Single(p => p.uid.StartsWith(Game.C_PlayerData.Play.playSaveData.SysUId)).score;

        [Fact]
        public void ArenaRoomsFightOpponentsPostScoresAndEndOnTheBoard()
        {
            RankServer.Start(port);
            EnterIsland4();
            Click("btn_Start");
            Room(MazeAreaType.Arena);
            Assert.True(Shows("UIRank"));
            string screen = TextFront.Screen();
            Assert.Contains("Name: Aldric", screen);
            Assert.DoesNotContain("btn_Closed", screen);
            int rows = Board().Count;
            Assert.Equal(rows - 1, Enumerable.Range(1, rows).Count(i => TextFront.Find("Fight#" + i) != null));   // not against oneself

            Click("Fight#1");
            Assert.Equal(4, Game.C_Scene.SceneId);
            var arena = Game.C_PlayerData.Maze.mazeMapData.NowArenaData;
            // An arena fight sets the team to 999.
            Assert.Equal(999, Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam);
            Assert.Equal("seed_1", arena.uid);
            Assert.Equal(arena.cards[0], Game.C_TempData.Battle.List_Player[0].M_BaseCard);
            Assert.Equal(arena.cards[2], Game.C_TempData.Battle.List_Player[0].M_Pet);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.GameEnd, new KeyValuesUpdate("Lose", -1));   // the opponent's wall falls
            PlayerLoop.RunSeconds(4f);
            Assert.Equal(3, Game.C_Scene.SceneId);   // first layer won: the score is posted, on through the maze
            // The logged 120 plus 120 for the first win.
            Assert.Equal(120 + 120, MyScore());

            PassAward();
            Click("Btn_GoOn");
            Room(MazeAreaType.Rest);
            Click("Btn_GoOn");   // the rest covers the map until left
            Room(MazeAreaType.Arena);
            Assert.Null(TextFront.Find("Fight#" + (rows - 1)));   // Aldric, fought already, is not offered again
            Click("Fight#1");
            var second = Game.C_PlayerData.Maze.mazeMapData.NowArenaData;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.GameEnd, new KeyValuesUpdate("Lose", -1));
            PlayerLoop.RunSeconds(4f);
            Assert.True(Shows("UIRank"));   // the last layer won: ArenaEnd posts and shows the board
            screen = TextFront.Screen();
            Assert.Contains("btn_Closed", screen);
            Assert.DoesNotContain("Fight", screen);
            // The last win adds a fifth of the opponent's score but at least 100: 1000 gives 200,
            // and 300 gives 100.
            Assert.Equal(240 + Math.Max(100, (int)(second.score * 0.2f)), MyScore());
            NoErrors();
        }

        [Fact]
        public void ArenaFightIsWonInAFewMinutesByPlayingCards()
        {
            RankServer.Start(port);
            EnterIsland4();
            Click("btn_Start");
            Room(MazeAreaType.Arena);
            Click("Fight#1");   // the top seed: a 4000 HP keep
            var battle = Game.C_TempData.Battle;
            // At most 240 one-second steps, four minutes of play.
            for (int s = 0; s < 240 && !battle.GameEnd; s++)
            {
                TextFront.Drag("CardPrefab(Clone)#1", 1860, 717);   // onto the rival keep (refused while mana is short): each card played sounds the arena horn
                PlayerLoop.RunSeconds(1f);
            }
            Assert.True(battle.GameEnd && battle.List_Player[0].M_HeroUnderFireData.Hp <= 0);
            NoErrors();
        }
    }
}
