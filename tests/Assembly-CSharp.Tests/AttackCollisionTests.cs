/*
 * Plays the real game through a fresh GameFixture per test, started in the constructor and
 * disposed afterwards, and checks how the player's attacks land. Each test sets distances with
 * text commands to Run, presses an attack key, runs enough frames for the attack to finish, then
 * reads component data through Map<T>() and the drawn HUD through Show().
 */
using System.Linq;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Managers;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The player's attacks meet what they touch: the punch (J, 15 damage) strikes from the hand
    /// up to 2 ahead, the hook (L, 10 damage) up to 4; the player faces left. The first zone's
    /// enemies (x 15) have 30 health, the barrel (x 10, lane z 90) 100 with a loot each 25 lost.
    /// At or under 15 health the punch gives way to the strong punch (25 damage). A kill scores 10
    /// points.
    /// </summary>
    public class AttackCollisionTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public AttackCollisionTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>The player at x 15 and the zone's two enemies out of their pool, the first at x.</summary>
        private int[] EnterTheZone(string x)
        {
            game.Run("move player 15 0 0", "frames 70");
            // Read only after the frames have run; the group's order decides which enemy is
            // enemies[0].
            int[] enemies = LevelManager.Instance.Groups["enemy"].ToArray();
            Place(enemies[0], x);
            return enemies;
        }

        private void Place(int entity, string x)
        {
            // Moves by object name, so the entity needs a GameObjectComponent.
            game.Run("move " + Map<GameObjectComponent>()[entity].gameObject.name + " " + x + " 0 0");
        }

        private static float Health(int entity)
        {
            return Map<HealthComponent>()[entity].health;
        }

        [Fact]
        public void StrikingTheZonesEnemiesLowersTheirHealthOnTheHudAndKillingBothCompletesTheZone()
        {
            // At 13.5 the enemy is 1.5 ahead of the left-facing player at 15, inside the punch; 30
            // - 15 leaves 15, shown as 15/30 = 0.5.
            int[] enemies = EnterTheZone("13.5");
            game.Run("key J", "frames 20");
            Assert.Equal(15f, Health(enemies[0]));
            Assert.Contains("bar EnemyHealthBar: 0.5", game.Show());

            // With the enemy at 15 this press is the strong punch, whose 25 kills it; the kill's
            // 10 points show padded to five digits.
            game.Run("key J", "frames 20");
            Assert.True(Map<HealthComponent>()[enemies[0]].IsDead);
            string screen = game.Show();
            Assert.Contains("text KillEventText[1]: \"(1/2)\"", screen);
            Assert.Contains("text GamePoints: \"00010\"", screen);

            Place(enemies[1], "14");
            game.Run("key J", "frames 20", "key J", "frames 20");
            Assert.True(ZoneManager.Instance.WasZoneCompleted("zone1"));
            Assert.Contains("screen DialogueViewController (top)", game.Show());
            // Each enemy takes 15 and then the full 25, though only 15 health was left, so the
            // total is 2 × 40 = 80.
            Assert.Equal(80f, Map<BattleStatsComponent>()[World.PlayerIndex].TotalDamage);
        }

        [Fact]
        public void AnAttackStrikesOnlyWhatItFacesAndAContactLeftBehindDoesNotCarryIntoTheNextUse()
        {
            int[] enemies = EnterTheZone("16");
            // At 16 the enemy stands behind the left-facing player, so the punch misses and health
            // stays 30.
            game.Run("key J", "frames 20");
            Assert.Equal(30f, Health(enemies[0]));

            Place(enemies[0], "14");
            game.Run("key J", "frames 20");
            Assert.Equal(15f, Health(enemies[0]));
            Place(enemies[0], "10");
            // The enemy now stands 5 ahead; health staying 15 shows the earlier contact is not
            // counted again.
            game.Run("key J", "frames 20");
            Assert.Equal(15f, Health(enemies[0]));
        }

        [Fact]
        public void AnEnemyThatIgnoresDamageTakesNoneYetTheHookMeetsItAndTurnsBack()
        {
            int[] enemies = EnterTheZone("12");
            var mod = Map<ModComponent>()[enemies[0]];
            mod.AddModifier(new BaseMod(ModHelper.IGNORE_DAMAGE_MOD_NAME, 5f, null, ModHelper.IGNORE_DAMAGE_MOD_NAME));
            // The enemy at 12 is 3 ahead, within the hook's 4; a negative Velocity two frames
            // later shows the hook met it and turned back.
            game.Run("key L", "frames 2");
            Assert.True(Map<HookComponent>()[World.GetIndex("hookAttack")].Velocity < 0f);
            Assert.Equal(30f, Health(enemies[0]));
        }

        [Fact]
        public void AtOrUnderTheThresholdTheAttackIsTheReplacementWithItsOwnDamage()
        {
            int[] enemies = EnterTheZone("13.5");
            game.Run("key J", "frames 20");
            // The first punch leaves the enemy at 15, which sets the replacement; 15 + 25 = 40 in
            // total.
            Assert.Equal("strongAttack", Map<ContextActionComponent>()[World.PlayerIndex].ReplaceOrder);
            game.Run("key J", "frames 20");
            Assert.True(Map<HealthComponent>()[enemies[0]].IsDead);
            Assert.Equal(40f, Map<BattleStatsComponent>()[World.PlayerIndex].TotalDamage);
        }

        [Fact]
        public void TheSecondLevelsBossShowsOnTheBossBarAndOnlyTheFullKillCheatKillsIt()
        {
            // Walking to x 39 ends the first level, the continue click loads the second, and x 15
            // enters its zone.
            game.Run("move player 39 0 0", "frames 400", "call WinViewController.OnContinueClick", "frames 60", "move player 15 0 0", "frames 70");
            int boss = Active("enemyBoss").Single();
            Place(boss, "13.5");
            game.Run("key J", "frames 20", "key J", "frames 120");
            string screen = game.Show();
            Assert.Contains("text BossName: \"The Warden\"", screen);
            // Stripping carriage returns lets the trailing \n pin the value to exactly 0.5 on
            // either line ending.
            Assert.Contains("bar BossHealthBar: 0.5\n", screen.Replace("\r", ""));
            Assert.DoesNotContain("EnemyHealthBar", screen);

            game.Run("key F2", "frames 2");
            Assert.True(Map<HealthComponent>()[Active("enemy").Single()].IsDead);
            Assert.False(Map<HealthComponent>()[boss].IsDead);
            game.Run("key F3", "frames 2");
            Assert.True(Map<HealthComponent>()[boss].IsDead);
        }

        [Fact]
        public void UnderDieselTheAttackIsTheDieselPunchAndItStrikes()
        {
            game.Run("move player 5 0 210", "frames 3");
            int[] enemies = EnterTheZone("13.5");
            game.Run("key J", "frames 20");
            // 30 down to 10 means the diesel punch dealt 20, not the punch's 15.
            Assert.Equal(10f, Health(enemies[0]));
        }

        [Fact]
        public void TheHookMeetingAnEnemyOnItsWayOutTurnsBackBeforeItsReachAndHurtsIt()
        {
            int[] enemies = EnterTheZone("12");
            var hooks = Map<HookComponent>();
            int hook = World.GetIndex("hookAttack");
            game.Run("key L");
            float reach = 0f;
            // Tracks the hook's farthest CurrentFloatValue over 30 frames; staying under 0.2 shows
            // it turned back early, and its 10 damage takes 30 to 20.
            for (int frame = 0; frame < 30; frame++)
            {
                game.Run("frames 1");
                reach = System.Math.Max(reach, hooks[hook].CurrentFloatValue);
            }
            Assert.True(reach < 0.2f);
            Assert.Equal(20f, Health(enemies[0]));
            Assert.Equal(30f, Health(enemies[1]));
        }

        [Fact]
        public void StrikingTheBarrelDropsLootAsItsHealthCrossesAStep()
        {
            // From x 11 the punch reaches the barrel at x 10: 100 - 15 = 85 crosses no 25 step,
            // while the next blow's 70 crosses 75 and drops one loot.
            game.Run("move player 11 0 90", "frames 2", "key J", "frames 20");
            Assert.Equal(85f, Health(World.GetIndex("barrel")));
            Assert.Empty(Active("lootHealth"));
            game.Run("key J", "frames 20");
            Assert.Single(Active("lootHealth"));
        }

        [Fact]
        public void TheDamageThePlayerDealtAndTheBarrelItDestroyedShowOnTheWinScreen()
        {
            game.Run("move player 11 0 90", "frames 2");
            // Six punches take the barrel from 100 to 10; at 10 the seventh is the strong punch,
            // so the total is 6 × 15 + 25 = 115.
            for (int i = 0; i < 7; i++)
                game.Run("key J", "frames 20");
            Assert.True(Map<HealthComponent>()[World.GetIndex("barrel")].IsDead);
            game.Run("move player 39 0 0", "frames 400");
            string screen = game.Show();
            Assert.Contains("text TotalDamageValueLabel: \"115\"", screen);
            Assert.Contains("text ObjectValueLabel: \"1\"", screen);
        }
    }
}
