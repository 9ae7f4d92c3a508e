/*
 * Plays the first level from a new game, started in the constructor, and checks the player's
 * powers, the hook attack and the laser. It reads them through the entity world's component maps
 * and the session HUD. Component<T> finds an entity by name and returns its entry from the map for
 * T, so each check reads the values current at that moment. Zones are entered by moving the
 * player, attacks by key presses, and time passes in frames: the laser's two-second delay is 120
 * frames, so sixty frames make a second.
 */
using System.Collections.Generic;
using System.Reflection;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Core;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 210: the zone at x 5 gives the player the ShaqDiesel power, the
    /// zone at x 15 the Shaqtus power; the player's PowerAttack (L) throws its hook; the laser at
    /// x 25 brings its dependant 6 further and, 2 seconds in, beams at it. Under Diesel each Attack
    /// (J) heats by 20 of 100, the alert comes at 75, the dash (held LeftShift) cools by 1 a frame
    /// and at 100 the "Overheat" mod of the player's "dieselMods" group applies.
    /// </summary>
    public class PowerHookLaserTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public PowerHookLaserTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static SessionHUDManager Hud
        {
            get { return ShaqFuGame.Instance.SessionHud; }
        }

        /// <summary>
        /// GetIndex turns the entity name into its index, and that index picks the entry from the
        /// component map for T.
        /// </summary>
        private static T Component<T>(string name)
        {
            return World.ComponentsManager.GetComponentsMapByType<T>()[World.GetIndex(name)];
        }

        /// <summary>
        /// The Diesel heat is the player's EnergyComponent value, on a 0 to 100 scale.
        /// </summary>
        private static float Heat
        {
            get { return Component<EnergyComponent>("player").energy; }
        }

        private static bool PlayerHasMod(string name)
        {
            return Component<ModComponent>("player").IsActive(name);
        }

        /// <summary>
        /// Moving to x 5 of lane 210 enters the Diesel zone. Each punch then gets twenty frames so
        /// its attack ends before the next, and each adds 20 heat: 4 punches give 80, 5 give the
        /// full 100.
        /// </summary>
        private void EnterDiesel(int punches)
        {
            game.Run("move player 5 0 210", "frames 3");
            for (int i = 0; i < punches; i++)
                game.Run("key J", "frames 20");
        }

        [Fact]
        public void TheDieselZoneGivesThePowerWhoseAttacksHeatItsMeterToTheAlertAndWhoseDashCoolsIt()
        {
            EnterDiesel(0);
            Assert.Equal(2f, Hud.AvatarIndex);
            // Carriage returns are stripped so the trailing "\n" pins the bar at exactly 0, not at
            // any value that merely starts with 0.
            Assert.Contains("bar DieselEnergyBar: 0\n", game.Show().Replace("\r", ""));
            Assert.Equal(0, Component<GameObjectComponent>("player").animator.GetInteger("SpecialEffectIndex"));

            for (int i = 0; i < 4; i++)
                game.Run("key J", "frames 20");
            // Four punches reach 80, past the 75 alert, so the bar reads 0.8, the alert icon turns
            // on and the effect index changes.
            Assert.Contains("bar DieselEnergyBar: 0.8", game.Show());
            Assert.Equal(1f, Hud.IconAlertIndex);
            Assert.Equal(2, Component<GameObjectComponent>("player").animator.GetInteger("SpecialEffectIndex"));

            // Ten held frames of dash cool 80 by 10 to 70, below the alert, which turns off. Once
            // the dash is released no attack is left running.
            game.Run("hold LeftShift", "frames 10", "release LeftShift", "frames 2");
            Assert.Contains("bar DieselEnergyBar: 0.7", game.Show());
            Assert.Equal(0f, Hud.IconAlertIndex);
            Assert.Null(Component<BattleComponent>("player").CurrentAttack);
        }

        [Fact]
        public void AtFullHeatTheOverheatModsApplyAndTheDashNoLongerCools()
        {
            // Five punches reach 100, so the Overheat mod applies; a held dash still runs but
            // cools nothing.
            EnterDiesel(5);
            Assert.Equal(100f, Heat);
            Assert.True(PlayerHasMod("Overheat"));
            game.Run("hold LeftShift", "frames 10");
            Assert.True(Component<ShaqDieselComponent>("player").IsDashing);
            Assert.Equal(100f, Heat);
        }

        [Fact]
        public void WhenTheDieselTimeRunsOutTheHudAndTheHeatGoBack()
        {
            EnterDiesel(4);
            // Six hundred more frames outlast the power. The mod is gone, the avatar and alert
            // indexes return to 0 and the heat is cleared.
            game.Run("frames 600");
            Assert.False(PlayerHasMod("ShaqDiesel"));
            Assert.Equal(0f, Hud.AvatarIndex);
            Assert.Equal(0f, Hud.IconAlertIndex);
            Assert.Equal(0f, Heat);
        }

        [Fact]
        public void WithoutDieselTheDashOrderIsNotThePlayersAndTheAttackIsThePlainPunch()
        {
            // Outside the Diesel zone the dash starts no attack and its entity stays inactive. J
            // gives the plain punch, and the diesel punch entity stays inactive.
            game.Run("hold LeftShift", "frames 5", "release LeftShift");
            Assert.Null(Component<BattleComponent>("player").CurrentAttack);
            Assert.False(World.IsEntityActive(World.GetIndex("dieselDashAttack")));
            game.Run("key J");
            Assert.Equal("punchAttack", Component<BattleComponent>("player").CurrentAttack);
            Assert.False(World.IsEntityActive(World.GetIndex("dieselPunchAttack")));
            Assert.Equal(100f, Heat);
        }

        [Fact]
        public void TheShaqtusZoneShowsItsAvatarWhileThePowerLasts()
        {
            // The Shaqtus zone sets avatar index 1 for as long as the mod lasts; after 180 frames
            // both are gone.
            game.Run("move player 15 0 210", "frames 3");
            Assert.True(PlayerHasMod("Shaqtus"));
            Assert.Equal(1f, Hud.AvatarIndex);
            game.Run("frames 180");
            Assert.False(PlayerHasMod("Shaqtus"));
            Assert.Equal(0f, Hud.AvatarIndex);
        }

        [Fact]
        public void ThePowerAttackThrowsTheHookOutToItsReachAndBackThenItsSelfModsGoToThePlayer()
        {
            int hook = World.GetIndex("hookAttack");
            var hooks = World.ComponentsManager.GetComponentsMapByType<HookComponent>();
            Assert.False(World.IsEntityActive(hook));
            // The hook's attack belongs to the player even while the hook entity is inactive.
            Assert.Equal(World.PlayerIndex, Component<AttackComponent>("hookAttack").ActorId);
            Assert.False(Component<GameObjectComponent>("player").animator.GetBool("Reset"));

            game.Run("key L");
            Assert.True(World.IsEntityActive(hook));
            Assert.Equal("hookAttack", Component<BattleComponent>("player").CurrentAttack);
            float reach = 0f;
            // CurrentFloatValue is sampled each frame to catch its peak. It reaches 1 within
            // thirty frames, and the negative velocity shows the hook is on its way back.
            for (int frame = 0; frame < 30; frame++)
            {
                game.Run("frames 1");
                reach = Mathf.Max(reach, hooks[hook].CurrentFloatValue);
            }
            Assert.Equal(1f, reach);
            Assert.True(hooks[hook].Velocity < 0f);
            Assert.False(PlayerHasMod("HookBack"));

            // Thirty-two more frames bring the value back to 0, which gives the player the
            // HookBack mod and sets the animator's Reset flag. Twenty frames after that the hook
            // entity is off and the player has no attack.
            game.Run("frames 32");
            Assert.Equal(0f, hooks[hook].CurrentFloatValue);
            Assert.True(PlayerHasMod("HookBack"));
            Assert.True(Component<GameObjectComponent>("player").animator.GetBool("Reset"));

            game.Run("frames 20");
            Assert.False(World.IsEntityActive(hook));
            Assert.Null(Component<BattleComponent>("player").CurrentAttack);
        }

        [Fact]
        public void AfterItsDelayTheLaserHitsItsDependantAndDrawsItsLineToIt()
        {
            int laser = World.GetIndex("laser");
            var depend = Component<DependComponent>("laser");
            // The laser's first dependant must exist and name the laser as its parent. Before the
            // delay the laser's collision is off and the line's end is still at the origin.
            int end = depend.GetFirstChild();
            Assert.True(end >= 0);
            Assert.Equal(laser, World.ComponentsManager.GetComponentsMapByType<DependComponent>()[end].ParentIndex);
            Assert.False(Component<AttackCollisionComponent>("laser").IsEnabled);
            Assert.Equal(Vector3.zero, LinePoints()[1]);

            game.Run("frames 120");
            Assert.True(Component<AttackCollisionComponent>("laser").IsEnabled);
            // After 120 frames the beam is on, and the line runs from the laser at x 25 to its
            // dependant at x 31, six further.
            Assert.Equal(new Vector3(25, 0, 210), LinePoints()[0]);
            Assert.Equal(new Vector3(31, 0, 210), LinePoints()[1]);
        }

        private static List<Vector3> LinePoints()
        {
            // The line's points sit in a non-public "positions" field of LineRenderer, read by
            // reflection and cast to a list.
            LineRenderer line = Component<GameObjectComponent>("laser").gameObject.GetComponent<LineRenderer>();
            return (List<Vector3>)typeof(LineRenderer).GetField("positions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(line);
        }
    }
}
