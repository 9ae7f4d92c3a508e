/*
 * Tests of the first level's running world in a fresh game per test. Each test moves the player
 * with Player commands, lets frames pass and then reads the LevelManager enemy group, ZoneManager
 * state, components and the saved profile. The tests check the zone wave and its completion, a
 * kill after the zone was cleared, a checkpoint that waits for its zone, and values passed from
 * MecanimComponent to the animator.
 */
using System.Linq;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's world at work: the zone at x 15 brings two enemies from the pool, a second
    /// apart, 8 to the right of the zone's camera target; CheckPoint02 (x 25) waits for that zone.
    /// </summary>
    public class LevelWorldTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public LevelWorldTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// A snapshot of the "enemy" group at the time of reading. Call it again after frames pass
        /// to see newly spawned enemies.
        /// </summary>
        private static int[] Enemies
        {
            get { return LevelManager.Instance.Groups["enemy"].ToArray(); }
        }

        private static ActorComponent Actor(int index)
        {
            return World.ComponentsManager.GetComponentsMapByType<ActorComponent>()[index];
        }

        [Fact]
        public void EnteringTheZoneBringsItsWaveAndKillingItCompletesTheZone()
        {
            // At x 14 the player has entered the zone, and three frames later the first wave enemy
            // is out with the kill text at (0/2).
            game.Run("move player 14 0 0", "frames 3");
            Assert.Single(Enemies);
            string screen = game.Show();
            Assert.Contains("text KillEventText[1]: \"(0/2)\"", screen);
            Assert.Contains("text hintTexts[0]: \"Here they come: press \"", screen);

            // Sixty more frames bring the second enemy. Both stand at x 23, the zone's camera
            // target at x 15 plus 8, on the enemy layer.
            game.Run("frames 60");
            Assert.Equal(2, Enemies.Length);
            foreach (int enemy in Enemies)
            {
                Assert.True(World.IsEntityActive(enemy, true));
                Assert.True(Actor(enemy).IsWaveEnemy);
                GameObject body = World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[enemy].gameObject;
                Assert.Equal(23f, body.transform.position.x);
                Assert.Equal(SFConstants.LAYER_ENEMIES, body.layer);
            }
            Assert.False(ZoneManager.Instance.WasZoneCompleted("zone1"));

            // After F3 and two frames, the player's TotalKillActors is 2, the zone counts as
            // completed and no zone is active.
            game.Run("key F3", "frames 2");
            Assert.True(ZoneManager.Instance.WasZoneCompleted("zone1"));
            Assert.False(ZoneManager.Instance.IsZoneActive());
            Assert.Equal(2, World.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>()[World.PlayerIndex].TotalKillActors);
        }

        [Fact]
        public void AWaveEnemyKilledAfterItsZoneWasClearedCompletesNoZone()
        {
            game.Run("move player 14 0 0", "frames 3");
            // Clearing the active zone first means the later kill has no zone to complete, and no
            // exception is recorded.
            ZoneManager.Instance.ClearActiveZone();
            game.Run("key F3", "frames 2");
            Assert.False(ZoneManager.Instance.WasZoneCompleted("zone1"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ACheckpointWaitsForItsZoneThenUnlocksItsChapterInTheSavedProfile()
        {
            var checkPoints = World.ComponentsManager.GetComponentsMapByType<CheckPointComponent>();
            int checkPoint = World.GetIndex("CheckPoint02");
            // At x 25, before the zone is done, the checkpoint is not shown and chapter (0, 2) is
            // still locked.
            game.Run("move player 25 0 0", "frames 3");
            Assert.False(checkPoints[checkPoint].WasShowed);
            Assert.False(ShaqFuGame.Instance.Profile.IsChapterUnlocked(0, 2));

            // Seventy frames let both enemies spawn before F3 completes the zone; after that the
            // checkpoint counts as shown.
            game.Run("move player 14 0 0", "frames 70", "key F3", "frames 2");
            Assert.True(checkPoints[checkPoint].WasShowed);
            game.Run("move player 25 0 0", "frames 3");

            // Start builds a new game with the same save folder, so the unlocked chapter must have
            // come from the saved profile.
            game.Start();
            Assert.True(ShaqFuGame.Instance.Profile.IsChapterUnlocked(0, 2));
        }

        [Fact]
        public void WhatAnEntitySetsOnItsMecanimReachesItsAnimator()
        {
            game.Run("move player 14 0 0", "frames 2");
            int enemy = Enemies[0];
            var mecanims = World.ComponentsManager.GetComponentsMapByType<MecanimComponent>();
            MecanimComponent mecanim = mecanims[enemy];
            // The change is written back with SetElement; one frame later the animator reads 2 and
            // the component is no longer dirty.
            mecanim.SetInteger("Armed", 2);
            mecanims.SetElement(enemy, mecanim);

            game.Run("frames 1");
            Assert.Equal(2, World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[enemy].animator.GetInteger("Armed"));
            Assert.False(mecanims[enemy].IsDirty);

            // What is set before the component has its defaults is dropped.
            var early = new MecanimComponent();
            early.SetBool("Run", "test", true);
            Assert.False(early.IsDirty);
        }
    }
}
