/*
 * Drives the special-move minigame and the two dance tracks in a new game. Moving the player into
 * the zone at x 10 on lane 180 grants the SpecialMove mod and shows direction prompts. Held and
 * released arrow keys answer the prompts, and outcomes are read as active mods on the player's
 * ModComponent. Dance tests open their tracks with StartDance before running frames and key
 * presses. Points() then reads the tracks' scores from the printed screen.
 */
using System.Linq;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Core;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 180: the zone at x 10 gives the player the mod SpecialMove with the
    /// move "breakFree" (right then up, a second for each, 0.2 s between them): a right push gives
    /// SpecialPush, a miss SpecialStumble, a timeout SpecialSlow, the end SpecialFree. The player's
    /// dance ("hit": Attack, J, at 1 s, then "dash": Dash, LeftShift, at 2 s; gaps 0.3 and 0.1,
    /// 50 and 100 points) and the opponent "dancer" (PowerAttack at 1 s and 2 s) run on the two
    /// dance tracks once started, as their missing starter does: the queue, then StartDance.
    /// </summary>
    public class SpecialMoveDanceTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public SpecialMoveDanceTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static bool PlayerHas(string mod)
        {
            // True when the player's ModComponent reports the named mod as active.
            return World.ComponentsManager.GetComponentsMapByType<ModComponent>()[World.PlayerIndex].IsActive(mod);
        }

        private static EventedList<DanceComponent> Dances
        {
            get { return World.ComponentsManager.GetComponentsMapByType<DanceComponent>(); }
        }

        /// <summary>What the dance's missing starter does: builds the queue and opens its track.</summary>
        private static void StartDance(string name)
        {
            int index = World.GetIndex(name);
            DanceComponent dance = Dances[index];
            // GetActionsQueue fills DanceActionQueue. The component is written back with
            // SetElement, and only then is the queue read off it for the HUD, so the track opens
            // with the built actions.
            dance.GetActionsQueue();
            Dances.SetElement(index, dance);
            // The last argument is the negation of isEnemy, so the player's dance and the
            // opponent's get different values.
            ShaqFuGame.Instance.SessionHud.StartDance(dance.DanceActionQueue, dance.normalGap, dance.perfectGap, dance.hudSpeed, dance.visibleTime, !dance.isEnemy);
        }

        /// <summary>The points of the two tracks, the player's first, as `show` prints them.</summary>
        private string[] Points()
        {
            // Splits the screen into lines, keeps those with "text points:" and trims them. The
            // result keeps Show's order, so index 0 is the player's track when both are open, and
            // it is empty when no track is open.
            return game.Show().Split('\n').Where(l => l.Contains("text points:")).Select(l => l.Trim()).ToArray();
        }

        [Fact]
        public void TheSpecialMoveZonePromptsEachDirectionAndTheRightOnesFreeThePlayer()
        {
            game.Run("move player 10 0 180", "frames 2");
            string screen = game.Show();
            Assert.Contains("shown specialMoveGameObject", screen);
            Assert.Contains("text Label: \"RightArrow\"", screen);

            // One frame of hold between hold and release counts as a single press.
            game.Run("hold RightArrow", "frames 1", "release RightArrow");
            Assert.Contains("text Label: \"UpArrow\"", game.Show());
            Assert.True(PlayerHas("SpecialPush"));

            // The 15 frames wait out the pause before the next step accepts input.
            game.Run("frames 15", "hold UpArrow", "frames 1", "release UpArrow", "frames 1");
            Assert.DoesNotContain("shown specialMoveGameObject", game.Show());
            Assert.True(PlayerHas("SpecialFree"));
            Assert.False(PlayerHas("SpecialStumble"));
        }

        [Fact]
        public void AWrongDirectionMissesWithoutMovingOnAndTheTimeoutMovesOn()
        {
            // Left is a miss: it grants SpecialStumble but keeps the prompt on RightArrow.
            game.Run("move player 10 0 180", "frames 2", "hold LeftArrow", "frames 1", "release LeftArrow");
            Assert.True(PlayerHas("SpecialStumble"));
            Assert.Contains("text Label: \"RightArrow\"", game.Show());

            // Sixty frames with no answer let the step time out. That grants SpecialSlow and moves
            // on to UpArrow without SpecialPush.
            game.Run("frames 60");
            Assert.True(PlayerHas("SpecialSlow"));
            Assert.Contains("text Label: \"UpArrow\"", game.Show());
            Assert.False(PlayerHas("SpecialPush"));
        }

        [Fact]
        public void TheEndOfTheSpecialMoveModClearsAnUnfinishedMoveWithoutItsEndMods()
        {
            // Without input, the first step times out within 110 frames, leaving the prompt on
            // UpArrow.
            game.Run("move player 10 0 180", "frames 110");
            Assert.Contains("text Label: \"UpArrow\"", game.Show());

            // Twenty frames later the SpecialMove mod has ended. It hides the prompt and leaves
            // SpecialFree ungranted because the move was unfinished.
            game.Run("frames 20");
            Assert.DoesNotContain("shown specialMoveGameObject", game.Show());
            Assert.False(PlayerHas("SpecialMove"));
            Assert.False(PlayerHas("SpecialFree"));
        }

        [Fact]
        public void ADirectionHeldWhenTheMoveStartsCountsOnlyOnceReleasedAndPressedAgain()
        {
            // RightArrow is already held when the move starts, and five frames later it has still
            // not counted.
            game.Run("hold RightArrow", "move player 10 0 180", "frames 5");
            Assert.Contains("text Label: \"RightArrow\"", game.Show());
            Assert.False(PlayerHas("SpecialPush"));

            game.Run("release RightArrow", "frames 1", "hold RightArrow", "frames 1", "release RightArrow");
            Assert.Contains("text Label: \"UpArrow\"", game.Show());
            Assert.True(PlayerHas("SpecialPush"));
        }

        [Fact]
        public void TheDanceTrackShowsTheNextKeyAndAHitOnTimeScoresPerfect()
        {
            StartDance("player");
            // One frame after the start, the track shows a score of 0 and J as the next key.
            game.Run("frames 1");
            string screen = game.Show();
            Assert.Contains("text points: \"0 Bonus\"", screen);
            Assert.Contains("text Label: \"J\"", screen);

            // J pressed 59 frames after the start lands inside the perfect gap and scores 100.
            game.Run("frames 58", "key J");
            Assert.Equal("text points: \"100 Bonus\"", Points()[0]);
        }

        [Fact]
        public void AHitWithinTheNormalGapScoresNormal()
        {
            StartDance("player");
            // J pressed 47 frames after the start is outside the perfect gap but inside the normal
            // gap, so it scores 50.
            game.Run("frames 47", "key J");
            Assert.Equal("text points: \"50 Bonus\"", Points()[0]);
        }

        [Fact]
        public void AWrongKeyWithinTheGapMissesTheActionItMeant()
        {
            StartDance("player");
            // L within the gap uses up the action as a miss, so the J that follows scores nothing.
            game.Run("frames 59", "key L", "key J");
            Assert.Equal("text points: \"0 Bonus\"", Points()[0]);
        }

        [Fact]
        public void AnEarlyKeyLeavesTheActionAndAPassedActionGivesWayToTheNext()
        {
            StartDance("player");
            // J pressed 29 frames after the start comes before the gap, so the action stays
            // pending with J still shown.
            game.Run("frames 29", "key J");
            Assert.Contains("text Label: \"J\"", game.Show());

            // By frame 84 the action has passed unscored and the track has moved on to LeftShift.
            game.Run("frames 55");
            string screen = game.Show();
            Assert.DoesNotContain("text Label: \"J\"", screen);
            Assert.Contains("text Label: \"LeftShift\"", screen);

            // LeftShift at frame 117 falls in the perfect gap of the second action and scores 100.
            game.Run("frames 33", "key LeftShift");
            Assert.Equal("text points: \"100 Bonus\"", Points()[0]);
        }

        [Fact]
        public void TheOpponentsTrackScoresWhatItsAiSetsAndNotThePlayersKeys()
        {
            StartDance("player");
            StartDance("dancer");
            // The player's keys never score on the opponent's track, even at the opponent's action
            // time.
            game.Run("frames 59", "key L");
            Assert.Equal(new[] { "text points: \"0 Bonus\"", "text points: \"0 Bonus\"" }, Points());

            int dancer = World.GetIndex("dancer");
            DanceComponent dance = Dances[dancer];
            // Setting InputOrder to the action's input and writing the component back makes the
            // opponent score 100 one frame later.
            dance.InputOrder = "PowerAttack";
            Dances.SetElement(dancer, dance);
            game.Run("frames 1");
            Assert.Equal(new[] { "text points: \"0 Bonus\"", "text points: \"100 Bonus\"" }, Points());
        }

        [Fact]
        public void LeavingTheLevelClosesBothDanceTracks()
        {
            StartDance("player");
            StartDance("dancer");
            game.Run("frames 59", "key J");
            // Pauses, goes to the main menu and confirms, then starts a new game, so the session
            // screen is back on top with no dance track open.
            game.Run("key Escape", "frames 2", "call PauseViewController.OnMainMenuClick", "frames 2", "call ConfirmViewController.OnConfirm", "frames 30");
            game.Run("call MenuViewController.NewGame", "frames 2", "call ConfirmViewController.OnConfirm", "frames 5", "call DifficultyViewController.OnConfirm", "frames 30");
            string screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.Empty(Points());
        }
    }
}
