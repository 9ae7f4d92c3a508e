using System.Collections.Generic;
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
    /// The zones of the first level's lane z 60: at x 5 the zone that drops hazards while the
    /// player stays in it (pattern "cross": cells (0,0) and (3,1) of a 4 by 2 grid over x 2..10
    /// and the zone's z 56..64, half a second apart, one second between patterns), at x 15 the
    /// zone whose cutscene shows a hint for a second, at x 25 the zone that plays Movie2 and at
    /// x 35 the zone whose dialogue "intro" opens once it is emptied.
    /// </summary>
    public class HazardOverlayTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// Gives the positions of the active entities of that name, in the order Active returns
        /// them.
        /// </summary>
        private static List<Vector3> Positions(string name)
        {
            var objects = World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            return Active(name).Select(i => objects[i].transform.position).ToList();
        }

        [Fact]
        public void TheHazardZoneDropsItsPatternAtItsCellsThenSignalsTheNextPatternAtTheZone()
        {
            game.StartNewGame();
            // The zone's grid spans x 2..10 and z 56..64, giving 4 cells of 2 in x and 2 cells of
            // 4 in z. Cell (0,0) is centred at x 2+1=3, z 56+2=58. Cell (3,1) is at x 2+6+1=9, z
            // 56+4+2=62. Nothing has dropped by frame 55, and the first drop has come by frame 65.
            game.Run("move player 4 0 60", "frames 55");
            Assert.Empty(Positions("hazard"));

            game.Run("frames 10");
            Assert.Equal(new[] { new Vector3(3f, 0f, 58f) }, Positions("hazard"));
            Assert.Empty(Positions("hazardSignal"));

            // Half a second after the first drop, the second cell completes the pattern. A signal
            // then appears at the zone's centre (5,0,60) and lives for 1 second.
            game.Run("frames 30");
            Assert.Equal(2, Active("hazard").Length);
            Assert.Contains(new Vector3(9f, 0f, 62f), Positions("hazard"));
            Assert.Equal(new[] { new Vector3(5f, 0f, 60f) }, Positions("hazardSignal"));
            Assert.Equal(1f, World.ComponentsManager.GetComponentsMapByType<AutoDestroyComponent>()[Active("hazardSignal")[0]].delay);
        }

        [Fact]
        public void APatternWhoseEntityHasNoPoolDropsNothingAndTheGameRunsOn()
        {
            game.StartNewGame();
            var spawns = Map<ZoneSpawnComponent>();
            int zone = World.GetIndex("zoneHazard");
            ZoneSpawnComponent spawn = spawns[zone];
            // The map returns a copy, so the changed entityName must be written back. An entity
            // name with no pool drops nothing and throws nothing.
            spawn.entityName = "missing";
            spawns.SetElement(zone, spawn);
            game.Run("move player 4 0 60", "frames 70");
            Assert.Empty(Active("hazard"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ThePatternsLoopAfterThePauseBetweenThem()
        {
            game.StartNewGame();
            game.Run("move player 4 0 60", "frames 150");
            Assert.Equal(2, Active("hazard").Length);

            // The loop has started again, so a second hazard at (3,0,58) sits beside the last one
            // of the earlier pattern.
            game.Run("frames 15");
            Assert.Equal(3, Active("hazard").Length);
            Assert.Equal(2, Positions("hazard").FindAll(p => p == new Vector3(3f, 0f, 58f)).Count);
        }

        [Fact]
        public void LeavingTheHazardZoneStopsTheDropsAndWhatFellIsTakenAwayInTime()
        {
            game.StartNewGame();
            // At x 9 the player has left the zone. The signal dropped just before leaving is the
            // only one.
            game.Run("move player 4 0 60", "frames 65", "move player 9 0 60", "frames 3");
            Assert.False(ZoneManager.Instance.IsZoneActive());
            Assert.Equal(new[] { new Vector3(5f, 0f, 60f) }, Positions("hazardSignal"));

            // No more drops: the last hazard and the signal go back to their pools when their time is out.
            game.Run("frames 130");
            Assert.Empty(Positions("hazard"));
            Assert.Empty(Positions("hazardSignal"));
        }

        [Fact]
        public void TheCutsceneZoneShowsTheCutsceneHudWithItsHintThenGivesBackTheGameHud()
        {
            game.StartNewGame();
            game.Run("move player 15 0 60", "frames 1");
            string screen = game.Show();
            Assert.Contains("screen CutsceneViewController (top)", screen);
            Assert.Contains("text hintText: \"Watch the road\"", screen);
            Assert.Contains("shown stripes", screen);
            Assert.Contains("snapshot Cutscene", screen);
            // A cutscene keeps play running. The movie and the dialogue both pause it.
            Assert.Equal(PlayStateTypes.PLAY, PlayState);

            game.Run("frames 62");
            screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("CutsceneViewController", screen);
            Assert.False(World.IsEntityActive(World.GetIndex("cutsceneIndex")));
            Assert.False(ZoneManager.Instance.IsCutsceneActive.Value);
        }

        [Fact]
        public void ACutsceneWaitsBehindADialogueThatReturnsToIt()
        {
            game.StartNewGame();
            game.Run("move player 15 0 60", "frames 10");
            // The dialogue opens over the running cutscene. Escape closes it and gives the screen
            // back to the cutscene, which then finishes its own time.
            ShaqFuGame.Instance.SessionHud.ShowDialogueHUD("intro");
            game.Run("frames 120", "key Escape", "frames 1");
            string screen = game.Show();
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
            Assert.Contains("screen CutsceneViewController (top)", screen);
            Assert.Contains("text hintText: \"Watch the road\"", screen);
            Assert.Contains("shown stripes", screen);

            game.Run("frames 60");
            Assert.Contains("screen SessionViewController (top)", game.Show());
        }

        [Fact]
        public void TheMovieZonePlaysItsMovieThenPlayResumes()
        {
            game.StartNewGame();
            game.Run("move player 25 0 60", "frames 3");
            string screen = game.Show();
            Assert.Contains("screen MovieViewController (top)", screen);
            Assert.Contains("snapshot Movie", screen);
            Assert.Equal(PlayStateTypes.PAUSE, PlayState);

            game.Run("frames 60");
            screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("MovieViewController", screen);
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
        }

        [Fact]
        public void EscapeSkipsTheZoneMovieWithoutOpeningThePauseMenu()
        {
            game.StartNewGame();
            // Escape during the movie only skips it. The pause menu stays closed and play resumes.
            game.Run("move player 25 0 60", "frames 3", "key Escape", "frames 1");
            string screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("PauseViewController", screen);
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
        }

        /// <summary>
        /// The enemy that a wave would bring into the zone: counted, then gone.
        /// </summary>
        private static void AddAndRemoveAnEnemy(int count)
        {
            // Takes enemies from the enemy pool and then removes only the first. With count 2, one
            // enemy is still in the wave.
            var enemies = new List<int>();
            for (int i = 0; i < count; i++)
            {
                enemies.Add(World.EntityPool.GetFreeEntity("enemy"));
                ZoneManager.Instance.AddWaveEnemy(enemies[i]);
            }
            ZoneManager.Instance.RemoveWaveEnemy(enemies[0]);
        }

        [Fact]
        public void TheEmptiedDialogueZoneShowsItsLinesOneBySpaceThenPlayResumes()
        {
            game.StartNewGame();
            game.Run("move player 35 0 60", "frames 3");
            // One enemy added and then removed empties the zone, so the dialogue opens on the next
            // Space.
            AddAndRemoveAnEnemy(1);
            game.Run("key Space");
            string screen = game.Show();
            Assert.Contains("screen DialogueViewController (top)", screen);
            Assert.Contains("text Name[0]: \"Hero\"", screen);
            Assert.Contains("text Text[0]: \"Who runs this street?\"", screen);
            Assert.Contains("snapshot Dialogue", screen);
            Assert.Equal(PlayStateTypes.PAUSE, PlayState);

            game.Run("frames 60", "key Space");
            screen = game.Show();
            Assert.Contains("text Name[0]: \"Thug\"", screen);
            Assert.Contains("text Text[0]: \"Not you.\"", screen);

            game.Run("frames 30", "key Space");
            screen = game.Show();
            Assert.Contains("screen SessionViewController (top)", screen);
            Assert.DoesNotContain("DialogueViewController", screen);
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
            Assert.False(ZoneManager.Instance.IsDialogueActive);
        }

        [Fact]
        public void TheDialogueWaitsForTheZonesLastEnemy()
        {
            game.StartNewGame();
            game.Run("move player 35 0 60", "frames 3");
            // Two enemies are added and one removed, so the zone is not empty and the dialogue
            // stays closed.
            AddAndRemoveAnEnemy(2);
            game.Run("frames 1");
            Assert.Contains("screen SessionViewController (top)", game.Show());
            Assert.Equal(PlayStateTypes.PLAY, PlayState);
        }
    }
}
