using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using WELRINOR.Start;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELRINOR.Tests
{
    /// <summary>Starts the game as the start program does, on a fresh save folder, and plays it through the text front.</summary>
    public static class Harness
    {
        /// <summary>
        /// Shared by every test, like the save-folder environment variable, which is why the
        /// assembly turns test parallelization off.
        /// </summary>
        public static string SaveDir;

        /// <summary>Starts the program anew; keepSaves plays on the saves of the last start (a restart).</summary>
        public static void StartGame(bool keepSaves = false)
        {
            // A restart reuses the last folder, but only if one exists; a first start, even with
            // keepSaves, always gets a new empty folder.
            if (!keepSaves || SaveDir == null)
                SaveDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "welrinor-" + Guid.NewGuid().ToString("N"))).FullName;
            // This must be set before Boot.Setup so the program reads and writes its saves in this
            // folder.
            Environment.SetEnvironmentVariable("WELRINOR_SAVE_DIR", SaveDir);
            PlayerLoop.Reset();
            Boot.Setup();
            PlayerLoop.RunSeconds(0.5f);
        }

        /// <summary>A new run as UISeletHero and LogonManager.StartGame make it (hero 1, default pet and deck), in the city.</summary>
        public static void NewRun(ulong seed, bool bless = false)
        {
            StartGame();
            Game.C_SetData.BossBless = bless ? 1 : 0; // set when the last run reached a boss
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletHero", new List<ulong> { 1, seed, 0 }));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("StartGame", 0));
            PlayerLoop.RunSeconds(0.5f);
        }

        public static void Click(string name)
        {
            Assert.True(TextFront.Click(name), "cannot click " + name);
            // Each click runs a fifth of a second of frames so its effects are on screen before
            // the next check.
            PlayerLoop.RunSeconds(0.2f);
        }

        /// <summary>Takes a won room's award and passes each of its items, so that the room's continue button shows.</summary>
        public static void PassAward()
        {
            Click("Btn_GetTreasure");
            // Only the pass buttons that are on screen are clicked, because an award may hold any
            // subset of these items.
            foreach (var b in new[] { "Hp", "Gold", "Gold_R", "Treasure", "Cards", "PetFood", "Gold_T" })
                if (TextFront.Find("Btn_Pass" + b) != null) Click("Btn_Pass" + b);
        }

        /// <summary>The forms on screen, as the text front prints them.</summary>
        public static bool Shows(string form) => TextFront.Screen().Contains("[" + form + "]");

        /// <summary>
        /// Fails the test if the player loop recorded any error during the run.
        /// </summary>
        public static void NoErrors() => Assert.Empty(PlayerLoop.Errors);
    }
}
