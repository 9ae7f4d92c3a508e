/*
 * Checks the game's Steam stats with SteamAPI either started through SteamAPI.Start(480) before
 * the scene is built, or left down. Stat requests, results and stores arrive as callbacks pumped
 * as frames run. ShaqSteamStatsApi queues increments and stores them after a frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.SystemManagers;
using Steamworks;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// Steam as the scene's ShaqSteamManager starts it: down unless the test starts the stand-in,
    /// which then keeps the stats in memory and hands out their results through the manager's
    /// callback pump (its Update). The game's stats API asks for the stats when the game wakes
    /// and stores its queued increments after each frame.
    /// </summary>
    public class SteamStatsTests : IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void KillingTheFirstZonesEnemiesCountsTheEnemysStatAndTheKillingAttacksStat()
        {
            // Steam must be up before Start builds the scene, so the manager finds it running.
            SteamAPI.Start(480);
            game.Start();
            game.StartNewGame();
            // Places enemy%44 next to the player and kills it with two J presses 20 frames apart,
            // then does the same with enemy%45.
            game.Run("move player 15 0 0", "frames 70", "move enemy%44 13.5 0 0", "key J", "frames 20", "key J", "frames 20");
            game.Run("move enemy%45 14 0 0", "key J", "frames 20", "key J", "frames 20");
            string screen = game.Show();
            Assert.Contains("steam stat enemiesKilled: 2", screen);
            Assert.Contains("steam stat strongPunchKills: 2", screen);
            Assert.Contains("steam stat punchHits: 2", screen);
            // The kills count only for strongPunchKills, so punchKills is never written.
            Assert.DoesNotContain("stat punchKills", screen);
        }

        [Fact]
        public void TheQueuedIncrementsWaitForTheRequestedStatsAndAreStoredAfterTheNextFrame()
        {
            SteamAPI.Start(480);
            // Resets the host and builds the scene by hand instead of calling Start, so the stats
            // object can be driven directly.
            Host.Reset();
            Player.Scene.Build();
            var stored = new List<UserStatsStored_t>();
            Callback<UserStatsStored_t>.Create(result => stored.Add(result));

            var stats = (ShaqSteamStatsApi)ShaqFuGame.Instance.StatsApi;
            stats.UpdateStat("kills");
            stats.UpdateStat("kills", 2);
            // LateUpdate runs before the requested stats have arrived, so the increments stay
            // queued and GetStat still returns -1.
            stats.LateUpdate();
            Assert.Equal(-1, stats.GetStat("kills"));

            // One frame delivers the stats, and the queued 1 + 2 give 3; the store result is not
            // in yet.
            game.Run("frames 1");
            Assert.Equal(3, stats.GetStat("kills"));
            Assert.Empty(stored);
            // The store callback arrives one frame after the values are set.
            game.Run("frames 1");
            Assert.Single(stored);
        }

        [Fact]
        public void WithSteamDownTheGameRunsAndSaysSoOnce()
        {
            var errors = new StringWriter();
            TextWriter console = Console.Error;
            // Captures Console.Error, and the finally block restores it even if starting fails.
            Console.SetError(errors);
            string settings;
            try
            {
                game.Start();
                game.Run("call MenuViewController.Settings", "frames 5");
                settings = game.Show();
                game.StartNewGame();
            }
            finally
            {
                Console.SetError(console);
            }
            // Start, the settings screen and a new game together print the Steam message exactly
            // once.
            Assert.Single(Regex.Matches(errors.ToString(), "Steam is not running"));
            Assert.Contains("text BuildVersion: \"_build: ", settings);
            // With Steam down, the settings screen shows the build version but no Steam user.
            Assert.DoesNotContain("steamUser", settings);
            string screen = game.Show();
            Assert.Contains("mode: SessionGameMode", screen);
            Assert.Contains("play state: PLAY", screen);
        }
    }
}
