/*
 * Tests of loot drops, the distance-based crate activator and the SlotManager's attack slots, each
 * in a fresh first-level game. Damage sets the barrel's health directly and runs two frames so the
 * loot system can react. The activator tests move the player to change the camera's x and then
 * check the pooled "lootCrate". The slot tests take, release and reload slots for the three slot
 * enemies around the player at x 20.
 */
using System.Linq;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 90: the barrel at x 10 (health 100, a "lootHealth" drop each 25
    /// lost, "break" as a named group), the activator at x 35 that spawns the pooled "lootCrate"
    /// (activatorMin 20, activatorMax 30) and three enemies for the attack slots at x 17, 18, 23.
    /// </summary>
    public class LootSlotActivatorTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public LootSlotActivatorTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static Transform TransformOf(int index)
        {
            return World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[index].transform;
        }

        /// <summary>
        /// Sets health directly rather than dealing a hit, then gives the loot system two frames to
        /// react.
        /// </summary>
        private void Damage(float health)
        {
            var healths = World.ComponentsManager.GetComponentsMapByType<HealthComponent>();
            int barrel = World.GetIndex("barrel");
            HealthComponent component = healths[barrel];
            component.health = health;
            healths.SetElement(barrel, component);
            game.Run("frames 2");
        }

        [Fact]
        public void AHitCrossingTwoHealthStepsDropsTwoLootsFromThePoolAboveTheBarrel()
        {
            // At x 9 the player is next to the barrel; nothing has dropped yet.
            game.Run("move player 9 0 90", "frames 2");
            Assert.Empty(Active("lootHealth"));
            // Going from 100 to 80 loses 20, short of one 25-step, so there is no drop.
            Damage(80f);
            Assert.Empty(Active("lootHealth"));

            // Going from 80 to 30 crosses the steps at 75 and 50, so two loots come from the pool.
            Damage(30f);
            int[] loot = Active("lootHealth");
            Assert.Equal(2, loot.Length);
            foreach (int i in loot)
            {
                Assert.True(TransformOf(i).gameObject.activeSelf);
                // Each loot starts at the barrel's x 10, half a unit up. It has an upward speed of
                // 4 and a horizontal speed of 2, checked to three decimal places.
                Assert.Equal(new Vector3(10f, 0.5f, 90f), TransformOf(i).position);
                Vector3 velocity = World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[i].rigidBody.velocity;
                Assert.Equal(4f, velocity.y);
                Assert.Equal(2f, new Vector2(velocity.x, velocity.z).magnitude, 3);
            }
            // Going from 30 to 26 crosses no step, since 25 is not reached, so the count stays at
            // 2.
            Damage(26f);
            Assert.Equal(2, Active("lootHealth").Length);
        }

        [Fact]
        public void ANamedGroupDropsOnceWhenTheEntityHasNoHealthStep()
        {
            var loots = World.ComponentsManager.GetComponentsMapByType<LootGenerationComponent>();
            int barrel = World.GetIndex("barrel");
            LootGenerationComponent component = loots[barrel];
            // With no health step, the named group alone makes one drop. Its DirtyGroup is set
            // back to null, so it does not drop again.
            component.healthStep = 0f;
            component.DirtyGroup = "break";
            loots.SetElement(barrel, component);
            game.Run("frames 3");
            Assert.Single(Active("lootHealth"));
            Assert.Null(loots[barrel].DirtyGroup);
        }

        [Fact]
        public void TheCrateSpawnsWithinActivatorMinOfTheCameraAndGoesBackToItsPoolBeyondActivatorMax()
        {
            Assert.Empty(Active("lootCrate"));
            // The camera sits at x 20, 15 from the crate's x 35 and within activatorMin 20, so the
            // crate is taken from its pool and placed at x 35.
            game.Run("move player 20 0 90", "frames 2");
            Assert.Contains("camera at 20 0 0", game.Show());
            int crate = Assert.Single(Active("lootCrate"));
            Assert.Equal(new Vector3(35f, 0f, 90f), TransformOf(crate).position);

            // At x 0 the crate is 35 away, beyond activatorMax 30, so it is returned to its pool.
            game.Run("move player 0 0 90", "frames 2");
            Assert.Empty(Active("lootCrate"));
            Assert.True(World.EntityPool.HasFreeEntity("lootCrate"));
        }

        [Fact]
        public void BetweenActivatorMinAndMaxTheCrateKeepsItsState()
        {
            // From x 10 the crate is 25 away, beyond activatorMin, so it is not spawned. Once
            // spawned from x 20, it stays at the same 25 because that is below activatorMax.
            game.Run("move player 10 0 90", "frames 2");
            Assert.Empty(Active("lootCrate"));
            game.Run("move player 20 0 90", "frames 2", "move player 10 0 90", "frames 2");
            Assert.Single(Active("lootCrate"));
        }

        [Fact]
        public void EnemiesAroundThePlayerTakeDistinctSlotsAndOneHoldsTheBackstabSlot()
        {
            game.Run("move player 20 0 90", "frames 2");
            SlotManager slots = SlotManager.Instance;
            int a = World.GetIndex("slotEnemy0"), b = World.GetIndex("slotEnemy1"), c = World.GetIndex("slotEnemy2");
            // Each enemy gets a different slot around the player at x 20, z 90: two to the left,
            // two to the right, and two to the left with z lowered by 1.
            long? slotA = slots.TakeSlot(a), slotB = slots.TakeSlot(b), slotC = slots.TakeSlot(c);
            Assert.Equal(3, new[] { slotA, slotB, slotC }.Distinct().Count());
            AssertNear(new Vector3(18f, 0f, 90f), slots.GetSlotPosition(slotA));
            AssertNear(new Vector3(22f, 0f, 90f), slots.GetSlotPosition(slotB));
            AssertNear(new Vector3(18f, 0f, 89f), slots.GetSlotPosition(slotC));
            // Asking again for an enemy that already holds a slot returns the slot it has.
            Assert.Equal(slotA, slots.TakeSlot(a));

            Assert.True(slots.CanTakeBackstabSlot());
            // Only one enemy may hold the backstab slot at a time. Its position is the player's z
            // 90 plus the given -1.5, which is 88.5.
            slots.TakeBackstabSlot(c, TransformOf(c).position);
            Assert.False(slots.CanTakeBackstabSlot());
            Assert.Equal(new Vector3(20f, 0f, 88.5f), slots.GetBackstabSlotPosition(-1.5f));
            slots.ReleaseBackstabSlot();
            Assert.True(slots.CanTakeBackstabSlot());
        }

        [Fact]
        public void AReleasedSlotGoesToTheNextEnemyAndACheckpointReloadDropsEverySlot()
        {
            game.Run("move player 20 0 90", "frames 2");
            SlotManager slots = SlotManager.Instance;
            long? slotA = slots.TakeSlot(World.GetIndex("slotEnemy0"));
            // A released slot is the one the next asking enemy gets.
            slots.ReleaseSlot(slotA);
            Assert.Equal(slotA, slots.TakeSlot(World.GetIndex("slotEnemy2")));

            slots.TakeBackstabSlot(World.GetIndex("slotEnemy1"), Vector3.zero);
            // Loading CheckPoint01 drops every slot: the old slot's position reads zero and the
            // backstab slot is free again.
            game.Run("call LevelManager.LoadCheckpoint CheckPoint01", "frames 2");
            Assert.Equal(Vector3.zero, slots.GetSlotPosition(slotA));
            Assert.True(slots.CanTakeBackstabSlot());
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Compares by distance with a 0.01 tolerance and puts both vectors in the failure
            // message.
            Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
        }
    }
}
