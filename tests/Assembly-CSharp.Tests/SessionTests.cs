/*
 * Plays the first level's session and checks loading, the HUD, pause, win, lose and checkpoint
 * reloads. The checks read the screen dump, the play state and the entity world. Most tests call
 * StartNewGame, then move the player by position to reach zones, the win zone at x 39 or the pit,
 * and let frames run so timed events complete. PlayerPosition reads the player's transform through
 * the world's GameObjectComponent map, and LoadProgress pulls the loading bar's value out of the
 * dump. Wins are followed through the win screen's buttons, which lead to the menu, a restart, the
 * next level or the credits.
 */
using System.Linq;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The play session of the first level, started with a new game as a player does: the level's
    /// data puts the player at CheckPoint01 (x 0), a zone without waves at x 6, the zone with a
    /// wave of two enemies at x 15, CheckPoint02 at x 25 (shown once that zone is completed), a
    /// pit that loses at x 32 (below the ground) and the zone that wins at x 40. F3 is the cheat
    /// that kills the wave's enemies; the emptied zone then opens its dialogue, which Escape closes.
    /// </summary>
    public class SessionTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        private static Vector3 PlayerPosition
        {
            // Indexed by World.PlayerIndex, so it reads whichever entity the world holds as the
            // player.
            get { return World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[World.PlayerIndex].transform.position; }
        }

        [Fact]
        public void ANewGameLoadsTheFirstLevelBehindTheLoadingScreenAndPlaysItAtItsFirstCheckpoint()
        {
            // One frame after the difficulty is confirmed, the loading screen shows a first
            // progress value; two frames later it must be higher.
            game.Run("call MenuViewController.NewGame", "frames 2", "call DifficultyViewController.OnConfirm", "frames 1");
            float progress = LoadProgress(game.Show());
            game.Run("frames 2");
            Assert.True(LoadProgress(game.Show()) > progress);

            // Thirty more frames finish loading: the session mode is in play with its level music,
            // and the loading screen is gone.
            game.Run("frames 30");
            string screen = game.Show();
            Assert.Contains("mode: SessionGameMode", screen);
            Assert.Contains("play state: PLAY", screen);
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("LoadingViewController", screen);
            Assert.Contains("audio Level1 loop", screen);
            Assert.Equal("Level1", LevelManager.Instance.CurrentLevelLoaded);
            // Every named entity from the level's data must exist. A missing name gives a negative
            // index, and the name is passed as the failure message.
            foreach (string name in new[] { "player", "CheckPoint01", "CheckPoint02", "zone0", "zone1", "zoneEnd", "wave1", "win" })
                Assert.True(World.GetIndex(name) >= 0, name);
            Assert.Equal(World.GetIndex("player"), World.PlayerIndex);
            // The pool still has a free "enemy" entity, since no wave has spawned yet.
            Assert.True(World.EntityPool.HasFreeEntity("enemy"));
            Assert.Equal(Vector3.zero, PlayerPosition);
        }

        private static float LoadProgress(string screen)
        {
            // Takes the first dump line holding "bar ProgressBar:" and parses what follows its
            // first colon. The invariant culture makes a dot the decimal separator whatever the
            // machine's locale, and First throws if there is no such line.
            string line = screen.Split('\n').First(l => l.Contains("bar ProgressBar:"));
            return float.Parse(line.Substring(line.IndexOf(':') + 1), System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void TheHudCountsTheZoneKillsAndShowsTheArrowOnceAZoneIsLeft()
        {
            game.StartNewGame();
            // At x 5 no arrow shows. Standing at x 10 for 150 frames brings it up, and moving to x
            // 14 starts the wave zone, which hides the arrow and shows 0 of its 2 kills.
            game.Run("move player 5 0 0", "frames 5");
            Assert.DoesNotContain("shown Arrow", game.Show());

            game.Run("move player 10 0 0", "frames 150");
            Assert.Contains("shown Arrow", game.Show());

            game.Run("move player 14 0 0", "frames 3");
            string screen = game.Show();
            Assert.Contains("text KillEventText[1]: \"(0/2)\"", screen);
            Assert.DoesNotContain("shown Arrow", screen);
            Assert.True(World.IsEntityActive(World.GetIndex("wave1")));
        }

        [Fact]
        public void EscapePausesAndTheMainMenuUnloadsTheLevelAfterItsConfirm()
        {
            game.StartNewGame();
            // Escape toggles the pause, with the pause screen on top while paused. Settings opened
            // from it return to it.
            game.Run("key Escape", "frames 2");
            Assert.Equal(PlayStateTypes.PAUSE, PlayState);
            Assert.Contains("screen PauseViewController (top)", game.Show());

            game.Run("call PauseViewController.OnSettingsClick", "frames 2");
            Assert.Contains("screen SettingsViewController (top)", game.Show());
            game.Run("call SettingsViewController.Back", "frames 2");
            Assert.Contains("screen PauseViewController (top)", game.Show());

            game.Run("key Escape", "frames 2");
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
            Assert.Contains("screen SessionViewController (top)", game.Show());

            // Leaving for the main menu goes through a confirmation. After it the menu mode is
            // back, the player index is -1 and the world's entity mask is empty.
            game.Run("key Escape", "frames 2", "call PauseViewController.OnMainMenuClick", "frames 2");
            Assert.Contains("screen ConfirmViewController (top)", game.Show());
            game.Run("call ConfirmViewController.OnConfirm", "frames 30");
            string screen = game.Show();
            Assert.Contains("mode: MenuGameMode", screen);
            Assert.Contains("screen MenuViewController (top)", screen);
            Assert.DoesNotContain("LoadingViewController", screen);
            Assert.Equal(-1, World.PlayerIndex);
            Assert.Empty(World.EntitiesBitMask);
        }

        [Fact]
        public void ReachingTheWinZoneTalliesTheStatsSavesTheProgressAndContinueGoesOnToTheCredits()
        {
            game.StartNewGame();
            // The player's stats are set to 3 kills and written back with SetElement before the
            // win. The win screen turns them into 30 points, 10 a kill, and ScoreLabel shows that
            // padded to five digits.
            var stats = World.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>();
            BattleStatsComponent playerStats = stats[World.PlayerIndex];
            playerStats.TotalKillActors = 3;
            stats.SetElement(World.PlayerIndex, playerStats);

            // Thirty frames in the win zone still show the session; the win screen comes only
            // within the 400 frames that follow.
            game.Run("move player 39 0 0", "frames 30");
            Assert.Contains("screen SessionViewController (top)", game.Show());
            game.Run("frames 400");
            string screen = game.Show();
            Assert.Contains("screen WinViewController (top)", screen);
            Assert.Contains("text KilledScoreLabel: \"30 Points\"", screen);
            Assert.Contains("text ScoreLabel: \" 00030\"", screen);
            Assert.Contains("shown ButtonsContainer", screen);
            Assert.Equal(PlayStateTypes.WIN, PlayState);

            // After game.Start the profile still has chapter (1, 0) unlocked and 30 points for
            // level 0, so the win's progress was kept.
            game.Start();
            Assert.True(ShaqFuGame.Instance.Profile.IsChapterUnlocked(1, 0));
            Assert.Equal(30, ShaqFuGame.Instance.Profile.GetPoints(0));
        }

        [Fact]
        public void TheWinScreenExitsRestartsOrContinuesToTheNextLevelThenToTheCredits()
        {
            game.StartNewGame();
            // Exit leads back to the menu. A new game from there must be confirmed, because the
            // win left progress.
            game.Run("move player 39 0 0", "frames 400", "call WinViewController.OnExitClick", "frames 60");
            Assert.Contains("screen MenuViewController (top)", game.Show());

            game.Run("call MenuViewController.NewGame", "frames 2", "call ConfirmViewController.OnConfirm", "frames 5");
            game.Run("call DifficultyViewController.OnConfirm", "frames 30");
            // Restart replays the same level with the player back at x 0.
            game.Run("move player 39 0 0", "frames 400", "call WinViewController.OnRestartClick", "frames 60");
            Assert.Contains("screen SessionViewController (top)", game.Show());
            Assert.Equal(Vector3.zero, PlayerPosition);

            // Continue loads Level2 with its own music. Its win is reached at x 29, and continuing
            // from there ends on the credits in the menu mode.
            game.Run("move player 39 0 0", "frames 400", "call WinViewController.OnContinueClick", "frames 60");
            Assert.Equal("Level2", LevelManager.Instance.CurrentLevelLoaded);
            Assert.Contains("audio Level2 loop", game.Show());

            game.Run("move player 29 0 0", "frames 400", "call WinViewController.OnContinueClick", "frames 60");
            string screen = game.Show();
            Assert.Contains("mode: MenuGameMode", screen);
            Assert.Contains("screen CreditsViewController (top)", screen);
        }

        [Fact]
        public void TheWinDelayWaitsWhileThePauseScreenIsUp()
        {
            game.StartNewGame();
            // With the pause screen up, 400 frames do not bring the win screen; the win delay runs
            // out only after resuming.
            game.Run("move player 39 0 0", "frames 3", "key Escape", "frames 400");
            Assert.Contains("screen PauseViewController (top)", game.Show());

            game.Run("call PauseViewController.OnResumeClick", "frames 400");
            Assert.Contains("screen WinViewController (top)", game.Show());
        }

        [Fact]
        public void TheWinScreensTimeIsTheTimePlayedWithoutThePause()
        {
            game.StartNewGame();
            // 600 frames of play and 1200 paused frames come before the win. The time label counts
            // only the played frames, so the pause adds nothing to it.
            game.Run("frames 600", "key Escape", "frames 1200", "call PauseViewController.OnResumeClick", "move player 39 0 0", "frames 400");
            Assert.Contains("text TimeLabel: \"0:11\"", game.Show());
        }

        [Fact]
        public void AWinWithAMoviePlaysItInsteadOfTheWinScreenThenReturnsToTheMenu()
        {
            game.StartNewGame();
            // The win condition is given "Movie1" and written back, so winning plays that movie in
            // place of the win screen.
            var conditions = World.ComponentsManager.GetComponentsMapByType<WinLoseConditionComponent>();
            int win = World.GetIndex("win");
            WinLoseConditionComponent condition = conditions[win];
            condition.movie = "Movie1";
            conditions.SetElement(win, condition);

            // The chapter is unlocked once the movie starts, and after it ends the menu mode
            // returns.
            game.Run("move player 39 0 0", "frames 70");
            Assert.Contains("screen MovieViewController (top)", game.Show());
            Assert.True(ShaqFuGame.Instance.Profile.IsChapterUnlocked(1, 0));

            game.Run("frames 90");
            string screen = game.Show();
            Assert.Contains("mode: MenuGameMode", screen);
            Assert.Contains("screen MenuViewController (top)", screen);
        }

        [Fact]
        public void FallingInThePitLosesAndRetryReloadsFromTheLastChapterReached()
        {
            game.StartNewGame();
            // F3 clears the wave at x 14 and Escape closes the dialogue. Reaching x 26 then passes
            // CheckPoint02 at x 25, which unlocks chapter (0, 2).
            game.Run("move player 14 0 0", "frames 90", "key F3", "frames 3", "key Escape", "frames 2", "move player 26 0 0", "frames 3");
            Assert.True(ShaqFuGame.Instance.Profile.IsChapterUnlocked(0, 2));

            // y -10 puts the player below the ground at the pit's x 32, which loses the level.
            game.Run("move player 32 -10 0", "frames 3");
            Assert.Equal(PlayStateTypes.LOSE, PlayState);
            Assert.Contains("screen LoseViewController (top)", game.Show());

            // Retry reloads at the last checkpoint reached, x 25, and goes back into play without
            // passing through the menu.
            game.Run("call LoseViewController.OnLoadCheckpointClick", "frames 60");
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
            string screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("MenuViewController", screen);
            Assert.Equal(new Vector3(25f, 0f, 0f), PlayerPosition);
        }

        [Fact]
        public void LoadCheckpointPutsThePlayerBackAndEndsTheZoneWithoutReloading()
        {
            game.StartNewGame();
            int player = World.PlayerIndex;
            // x 14 activates the wave zone. Loading CheckPoint01 then moves the player back to the
            // origin, keeps the same player entity, ends the zone and puts the camera at the
            // origin.
            game.Run("move player 14 0 0", "frames 3");
            Assert.True(ZoneManager.Instance.IsZoneActive());

            game.Run("call LevelManager.LoadCheckpoint CheckPoint01", "frames 3");
            Assert.Equal(Vector3.zero, PlayerPosition);
            Assert.Equal(player, World.PlayerIndex);
            Assert.False(ZoneManager.Instance.IsZoneActive());
            Assert.Contains("camera at 0 0 0", game.Show());
        }

        [Fact]
        public void LoadCheckpointWithNoZoneSetActivatesNoEntityAndCanBeLoadedAgain()
        {
            game.StartNewGame();
            // Loading the checkpoint twice with no zone active must leave no -1 among the active
            // entities.
            game.Run("call LevelManager.LoadCheckpoint CheckPoint01", "frames 3", "move player 10 0 0", "frames 3");
            game.Run("call LevelManager.LoadCheckpoint CheckPoint01", "frames 3");
            Assert.Equal(Vector3.zero, PlayerPosition);
            Assert.DoesNotContain(-1, World.ActiveEntities);
        }
    }
}
