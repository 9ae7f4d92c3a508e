/*
 * Tests of the player's context actions, each running in a fresh game on the first level. The
 * constructor starts that game and Dispose tears it down. Each test moves the player with Player
 * commands, lets a few frames pass and checks component state through World and Map. Prompts
 * counts the E labels in the `show` output, and Host.Exceptions must stay empty wherever it is
 * checked. Hold tests press with "hold E" and end with "release E", while "key E" is a single
 * press.
 */
using System.Linq;
using System.Text.RegularExpressions;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 150: an enemy at x 5 that offers a context action, a hold target
    /// at x 15 (two counts of one second, its prompt shown while the player holds nothing) and, at
    /// x 30, a zone whose wave brings a weakened enemy 8 to its right, which the player may finish.
    /// The player faces left and reaches 2 ahead; E is the bound ContextAttack key. Each prompt
    /// shows as a label with that key.
    /// </summary>
    public class ContextActionTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// fixture, save folder and game.
        /// </summary>
        private readonly GameFixture game = new GameFixture();

        public ContextActionTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// Looks the map up again on each access, so a read after "frames" sees that frame's state.
        /// </summary>
        private static ContextActionComponent PlayerContext
        {
            get { return Map<ContextActionComponent>()[World.PlayerIndex]; }
        }

        private static BattleComponent PlayerBattle
        {
            get { return Map<BattleComponent>()[World.PlayerIndex]; }
        }

        /// <summary>
        /// Counts exact matches of the label text, so each prompt that shows the bound key adds one
        /// and prompts for other keys are not counted.
        /// </summary>
        private int Prompts()
        {
            return Regex.Matches(game.Show(), "text Label: \"E\"").Count;
        }

        [Fact]
        public void NextToTheEnemyItsPromptShowsTheBoundKeyAndUsingItTakesTheEnemyOut()
        {
            int enemy = World.GetIndex("contextEnemy");
            // Before the player moves, one E label is already on screen; being next to the enemy
            // must add a second.
            Assert.Equal(1, Prompts());

            // From x 6.2, facing left with a reach of 2, the player covers x 4.2 to 6.2, which
            // includes the enemy at x 5; two frames let the context systems pick it.
            game.Run("move player 6.2 0 150", "frames 2");
            Assert.Equal(2, Prompts());
            Assert.Equal(enemy, PlayerContext.TargetEntityIndex);
            Assert.Equal("context", PlayerContext.BattleOrder);

            // One press makes the enemy the battle target and starts a MoveTo modifier that walks
            // the player to it.
            game.Run("key E");
            Assert.Equal(enemy, PlayerBattle.TargetIndex);
            Assert.True(Map<ModComponent>()[World.PlayerIndex].IsActive("MoveTo"));

            // Forty frames are enough for the attack to deactivate the enemy, and its prompt goes
            // with it, leaving one.
            game.Run("frames 40");
            Assert.False(World.IsEntityActive(enemy));
            Assert.Equal(1, Prompts());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HoldingOnTheHoldTargetCountsReleasingEndsTheHoldAndTheLastCountEndsIt()
        {
            int target = World.GetIndex("holdTarget");
            var holds = Map<HoldContextComponent>();
            // From x 16.2 the reach spans x 14.2 to 16.2 and covers the hold target at x 15; one
            // frame after the hold starts, the player is bound to it.
            game.Run("move player 16.2 0 150", "frames 2", "hold E", "frames 1");
            Assert.Equal(target, holds[World.PlayerIndex].TargetIndex);
            ModComponent mods = Map<ModComponent>()[World.PlayerIndex];
            // The MoveTo modifier is found by its index in the current modifiers; its vector puts
            // the player at x 13.5, 1.5 left of the target.
            Vector3 left = mods.CurrentModifiers.InnerList[mods.IsActiveAndGetIndex("MoveTo")].VectorCopy;
            Assert.Equal(new Vector3(13.5f, 0f, 150f), left);

            // After 65 frames with E still held, the target's counter has dropped from 2 to 1 and
            // the player's hold has ended on its own (TargetIndex -1).
            game.Run("frames 65");
            Assert.Equal(1, holds[target].Counter);
            Assert.Equal(-1, holds[World.PlayerIndex].TargetIndex);

            // A second release, wait and 65-frame hold takes the last count, leaving 0, and the
            // zone's dead count then reads 10000.
            game.Run("release E", "frames 40", "hold E", "frames 65");
            Assert.Equal(0, holds[target].Counter);
            Assert.Equal(10000, ZoneManager.Instance.EnemiesDeadCount);
            // Once the last count is taken and E is released, no E label is left on screen.
            game.Run("release E", "frames 40");
            Assert.Equal(0, Prompts());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WithContextAttackBoundToEnterInTheSettingsHoldingEnterGrabsTheHoldTarget()
        {
            GameSettings settings = Game.Instance.CurrentGameSettings;
            // ContextAttack is rebound to Return. A name that is no setting goes through
            // OnParamChange too, and ApplyChanges still has to go through.
            settings.OnParamChange("ContextAttack", "Return", true);
            settings.OnParamChange("notASetting", "1");
            settings.ApplyChanges();
            // The same approach as the E tests, but the hold uses Return; the hold target being
            // grabbed shows the new binding is read.
            game.Run("move player 16.2 0 150", "frames 2", "hold Return", "frames 2");
            Assert.Equal(World.GetIndex("holdTarget"), Map<HoldContextComponent>()[World.PlayerIndex].TargetIndex);
        }

        [Fact]
        public void ReleasingBeforeTheHoldTimeEndsTheHoldWithoutACount()
        {
            int target = World.GetIndex("holdTarget");
            var holds = Map<HoldContextComponent>();
            // Releasing after 30 frames, short of the 65 that took a count, ends the hold (-1) and
            // leaves the counter at 2.
            game.Run("move player 16.2 0 150", "frames 2", "hold E", "frames 30", "release E", "frames 1");
            Assert.Equal(-1, holds[World.PlayerIndex].TargetIndex);
            Assert.Equal(2, holds[target].Counter);
        }

        [Fact]
        public void TheWeakenedEnemyThatIsTheZonesLastOffersItsFinisher()
        {
            // Five frames at the zone's x 30 start its wave. At x 39 the player's reach, x 37 to
            // 39, covers the weakened enemy at 30 + 8 = 38.
            game.Run("move player 30 0 150", "frames 5", "move player 39 0 150", "frames 2");
            // Single throws unless the enemy group holds exactly one entity, which makes the
            // wave's enemy the only candidate.
            int enemy = LevelManager.Instance.Groups["enemy"].Single();
            Assert.Equal(enemy, PlayerContext.TargetFinisherEntityIndex);
            Assert.Equal("orderFatality", PlayerContext.FinisherBattleOrder);
            // The weakened enemy is offered only as a finisher and never as an ordinary context
            // target.
            Assert.False(PlayerContext.HasEntities);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFinisherCountPassesByWhatTheCollectorTouchesThatIsNoActorsHitbox()
        {
            // A 4 by 2 by 2 trigger box is put on the player's collector; the finisher target must
            // come out the same with it there.
            GameObject collector = Map<GameObjectComponent>()[World.GetIndex("playerCollector")].gameObject;
            BoxCollider trigger = collector.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(4, 2, 2);
            game.Run("move player 30 0 150", "frames 5", "move player 39 0 150", "frames 2");
            Assert.Equal(LevelManager.Instance.Groups["enemy"].Single(), PlayerContext.TargetFinisherEntityIndex);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFinisherOnContextAttackKillsTheWeakenedEnemyAndCompletesTheZone()
        {
            // The finisher press and 30 frames kill the enemy; the kill text reads (1/1) and the
            // zone is marked completed.
            game.Run("move player 30 0 150", "frames 5", "move player 39 0 150", "frames 2", "key E", "frames 30");
            Assert.Contains("text KillEventText[1]: \"(1/1)\"", game.Show());
            Assert.True(ZoneManager.Instance.WasZoneCompleted("zoneFinisher"));
        }

        [Fact]
        public void NoFinisherIsOfferedAboveItsHealthOrWhileTheFatalityCountdownRuns()
        {
            game.Run("move player 30 0 150", "frames 5", "move player 39 0 150", "frames 2");
            int enemy = LevelManager.Instance.Groups["enemy"].Single();
            var healths = Map<HealthComponent>();
            HealthComponent health = healths[enemy];
            // At health 11 no finisher is offered, but at 10 one is. Each change is written back
            // through SetElement and given a frame to take effect.
            health.health = 11f;
            healths.SetElement(enemy, health);
            game.Run("frames 1");
            Assert.False(PlayerContext.HasFinisherEntities);

            health.health = 10f;
            healths.SetElement(enemy, health);
            // A FatalityCountdown modifier on the player blocks the finisher at health 10. After
            // 65 more frames it no longer blocks it, and the finisher is offered again.
            Map<ModComponent>()[World.PlayerIndex].AddModifier(new BaseMod("FatalityCountdown", 1f, null));
            game.Run("frames 1");
            Assert.False(PlayerContext.HasFinisherEntities);
            game.Run("frames 65");
            Assert.True(PlayerContext.HasFinisherEntities);
        }

        [Fact]
        public void AnEnemyUnderNoContextOffersNothingAndTheKeyThenDoesNothing()
        {
            int enemy = World.GetIndex("contextEnemy");
            // With a NoContext modifier on the enemy, the player in reach gets no context entity
            // and only the one E label stays on screen.
            Map<ModComponent>()[enemy].AddModifier(new BaseMod("NoContext", 10f, null));
            game.Run("move player 6.2 0 150", "frames 2");
            Assert.False(PlayerContext.HasEntities);
            Assert.Equal(1, Prompts());

            // With no target, the press starts no MoveTo and the enemy stays active after 40
            // frames.
            game.Run("key E", "frames 40");
            Assert.False(Map<ModComponent>()[World.PlayerIndex].IsActive("MoveTo"));
            Assert.True(World.IsEntityActive(enemy));
        }
    }
}
