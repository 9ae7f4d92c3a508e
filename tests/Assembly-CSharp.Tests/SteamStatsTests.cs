using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using com.lordazo.shaqfu.SystemManagers;
using Steamworks;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// Steam as the scene's ShaqSteamManager starts it: down unless the test starts the stand-in,
    /// which then keeps the stats in memory and hands out their results through the manager's
    /// callback pump (its Update). Nothing in the game makes a stats API, so the test makes one.
    /// </summary>
    public class SteamStatsTests : IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void WithSteamStartedTheQueuedIncrementsWaitForTheStatsAndAreStoredOnTheNextLateUpdate()
        {
            SteamAPI.Start(480);
            game.Start();
            Assert.True(ShaqSteamManager.Instance.WasInitialized);
            var stored = new List<UserStatsStored_t>();
            Callback<UserStatsStored_t>.Create(result => stored.Add(result));

            var stats = new ShaqSteamStatsApi();
            stats.RequestCurrentStats();
            stats.UpdateStat("kills");
            stats.UpdateStat("kills", 2);
            stats.LateUpdate();
            Assert.Equal(-1, stats.GetStat("kills"));

            game.Run("frames 1");
            stats.LateUpdate();
            Assert.Equal(3, stats.GetStat("kills"));
            Assert.Empty(stored);
            game.Run("frames 1");
            Assert.Single(stored);
        }

        [Fact]
        public void WithSteamDownTheGameRunsAndSaysSoOnce()
        {
            var errors = new StringWriter();
            TextWriter console = Console.Error;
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
            Assert.Single(Regex.Matches(errors.ToString(), "Steam is not running"));
            Assert.Contains("text BuildVersion: \"_build: ", settings);
            Assert.DoesNotContain("steamUser", settings);
            string screen = game.Show();
            Assert.Contains("mode: SessionGameMode", screen);
            Assert.Contains("play state: PLAY", screen);
        }
    }
}
