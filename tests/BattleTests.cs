using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    public class BattleTests
    {
        readonly ITestOutputHelper o;
        public BattleTests(ITestOutputHelper o) { this.o = o; }
        static Battle B => Game.C_TempData.Battle;

        static void EnterBattle()
        {
            StartGame();
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletHero", new List<ulong> { 1, 12345, 0 }));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("StartGame", 0));
            PlayerLoop.RunSeconds(0.5f);
            Click("btn_Start");
            PlayerLoop.RunSeconds(0.5f);
            Click("m_MazeArea(Clone)#1");
            PlayerLoop.RunSeconds(0.5f);
        }

        string Dump()
        {
            var s = "";
            var tra = ((UnitSpawnData)Object.FindObjectOfType(typeof(UnitSpawnData))).m_BattleTra;
            for (int i = 0; i < tra.childCount; i++)
            {
                var e = tra.GetChild(i).GetComponent<EntityBaseData>(); if (e == null) { s += "  (no base) " + tra.GetChild(i).name + "\n"; continue; }
                var f = e.GetComponent<EntityUnderFireData>();
                s += $"  {e.UnitId} cfg{e.CfgId} carp{e.Carp} {e.Type} {e.State} pos{e.transform.position} hp{(f == null ? "-" : f.Hp + "/" + f.HpMax)}\n";
            }
            for (int i = 0; i < 2; i++) s += $" P{i} mana {B.List_Player[i].M_Mana}/{B.List_Player[i].M_ManaMax} hand {B.List_Player[i].M_List_Cards_Hand.Count} desk {B.List_Player[i].M_List_Cards_Desk.Count}\n";
            return s;
        }

        static string Bars(Transform t)
        {
            var s = "";
            foreach (var h in t.gameObject.GetComponentsInChildren<HpBarItem>(true))
                s += Path(h.transform) + ":" + (h.TilePanle == null ? "NULL" : "ok") + " ";
            return s;
        }
        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        [Fact]
        public void Explore()
        {
            EnterBattle();
            o.WriteLine("scene " + Game.C_Scene.SceneId + " team " + Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam);
            for (int t = 0; t < 120 && !B.GameEnd; t++)
            {
                for (int n = 1; n <= 10; n++)
                {
                    var g = TextFront.Find("CardPrefab(Clone)#" + n);
                    if (g == null || g.GetComponent<DragableCard>() == null) continue;
                    var cfg = Game.C_CfgData.DataCfg_Card[g.GetComponent<DragableCard>().CfgId];
                    if (cfg.Cost > B.List_Player[1].M_Mana) continue;
                    bool summon = cfg.Type == 3;
                    o.WriteLine($"t={t} play {cfg.Id} mana {B.List_Player[1].M_Mana}");
                    TextFront.Drag("CardPrefab(Clone)#" + n, summon ? 560 : 1860, 717);
                    PlayerLoop.Step();
                    break;
                }
                if (t % 5 == 0) o.WriteLine("t=" + t + " frame " + PlayerLoop.Frame + " end " + B.GameEnd + "\n" + Dump());
                PlayerLoop.RunSeconds(1f);
            }
            o.WriteLine("end " + Dump());
            o.WriteLine(TextFront.Screen());
            PlayerLoop.RunSeconds(4f);
            o.WriteLine(TextFront.Screen());
            foreach (var e in PlayerLoop.Errors.Take(5)) o.WriteLine(e.ToString());
        }
    }
}
