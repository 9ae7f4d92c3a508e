/*
 * Starts a new game and checks behaviours attached to objects of the first two levels: pause
 * handling, a counter, a one-shot trigger, camera shake and random animation speed. ObjectOf finds
 * a named entity in the session mode's world and returns its transform; child objects are then
 * found under it by name. Animation events are called directly by name, and Escape pauses and
 * resumes the level. Each test can therefore set a state up before or during a pause and check
 * what resuming brings back.
 */
using System.Linq;
using System.Reflection;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 120: the machine at x 5 (an animator with GamePauseComponent and
    /// AnimatorRandomizer, sparks, a speaker whose looping "Machine" sound LevelSound pauses, rockets
    /// with ShakeCamera and a HunglowCounter), the billboard at x 20 (a trigger with a
    /// GameObjectActivator that shows the banner and hides the poster; the banner's Disabler
    /// switches the lights off and its TimeToLiveMB ends it after a second; the poster's
    /// DisableImage hides its image). The second level places an extra at x 10 whose RndAnim takes
    /// its random group's range. The rockets' animation events (Do, OnPlaySound) are called as the
    /// Player's `call` does.
    /// </summary>
    public class SceneBehaviourTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public SceneBehaviourTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static Transform ObjectOf(string name)
        {
            // The entity is looked up in the SessionGameMode's world by name, whichever mode is
            // current.
            EntityWorld world = ShaqFuGame.Instance.GetGameModeByName("SessionGameMode").EntityWorld;
            return world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[world.GetIndex(name)].transform;
        }

        private static Transform Machine
        {
            get { return ObjectOf("machine"); }
        }

        private static int Counter
        {
            // Reads the counter's displayed number; int.Parse throws if the text is not a whole
            // number.
            get { return int.Parse(Machine.Find("Counter").GetComponent<Text>().text); }
        }

        private static Animator CameraAnimator
        {
            get { return Camera.main.GetComponent<Animator>(); }
        }

        [Fact]
        public void PausingTheLevelPausesTheMachinesAnimatorsParticlesSoundsAndCounterAndResumingRestartsThem()
        {
            // Standing near the machine starts its looping sound, and two OnPlaySound events on
            // the rockets start their looping sound too.
            game.Run("move player 10 0 120", "frames 2", "call ShakeCamera.OnPlaySound", "call ShakeCamera.OnPlaySound");
            string screen = game.Show();
            Assert.Contains("audio Machine loop", screen);
            Assert.Contains("audio BackgroundRockets loop", screen);
            ParticleSystem sparks = Machine.Find("Sparks").GetComponent<ParticleSystem>();
            Animator[] animators = Machine.GetComponentsInChildren<Animator>();
            // The machine and its children carry three animators between them, and the pause must
            // disable all of them.
            Assert.Equal(3, animators.Length);

            game.Run("key Escape", "frames 2");
            // The counter is read just after pausing, and sixty paused frames must leave it
            // unchanged.
            int paused = Counter;
            game.Run("frames 60");
            screen = game.Show();
            Assert.Contains("play state: PAUSE", screen);
            Assert.DoesNotContain("audio Machine", screen);
            Assert.DoesNotContain("audio BackgroundRockets", screen);
            Assert.All(animators, a => Assert.False(a.enabled));
            Assert.True(sparks.isPaused);
            Assert.Equal(paused, Counter);

            // On resume the animators, sparks, machine sound and counter pick up again, and the
            // counter moves past its paused value.
            game.Run("key Escape", "frames 60");
            screen = game.Show();
            Assert.Contains("play state: PLAY", screen);
            Assert.Contains("audio Machine loop", screen);
            // The rockets' sound was stopped, not paused: it waits for its next event.
            Assert.DoesNotContain("audio BackgroundRockets", screen);
            Assert.All(animators, a => Assert.True(a.enabled));
            Assert.True(sparks.isPlaying);
            Assert.True(Counter > paused);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheCounterRisesAndTheBillboardsTriggerShowsItsShortLivedBannerOnceSwitchingTheLightsAndThePosterOff()
        {
            int counted = Counter;
            game.Run("frames 60");
            // Sixty frames add 8 to the counter.
            Assert.Equal(counted + 8, Counter);

            Transform billboard = ObjectOf("billboard");
            GameObject trigger = billboard.Find("Trigger").gameObject, lights = billboard.Find("Lights").gameObject;
            GameObject banner = billboard.Find("Banner").gameObject, poster = billboard.Find("Poster").gameObject;
            Image image = poster.GetComponent<Image>();
            Assert.False(banner.activeSelf);
            Assert.True(lights.activeSelf && poster.activeSelf);
            // The poster was switched off once as the level made it, so its image starts hidden.
            Assert.False(image.enabled);
            // The image is switched back on so the trigger's own hiding of it can be seen.
            image.enabled = true;

            // Entering the billboard's trigger shows the banner, switches off the lights and the
            // poster, hides the image and deactivates the trigger itself.
            game.Run("move player 20 0 120", "frames 2");
            Assert.True(banner.activeSelf);
            Assert.False(lights.activeSelf);
            Assert.False(poster.activeSelf);
            Assert.False(image.enabled);
            Assert.False(trigger.activeSelf);

            // Unity's overloaded equality reports a destroyed object as null. After 50 frames the
            // banner still exists and after 65 it is gone, which fits its one-second lifetime.
            game.Run("frames 50");
            Assert.True(banner != null);
            game.Run("frames 15");
            Assert.True(banner == null);
            // Leaving and re-entering the trigger area brings nothing back, since the trigger
            // stays inactive.
            game.Run("move player 10 0 120", "frames 2", "move player 20 0 120", "frames 2");
            Assert.False(poster.activeSelf || lights.activeSelf || trigger.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFirstShakeEventOnlySetsTheShakeUpAndTheNextShakesTheCamera()
        {
            // The first Do only prepares the shake; the camera's SpecialEffectTrigger is set on
            // the second.
            game.Run("move player 10 0 120", "frames 2", "call ShakeCamera.Do");
            Assert.False(CameraAnimator.GetBool("SpecialEffectTrigger"));
            game.Run("call ShakeCamera.Do");
            Assert.True(CameraAnimator.GetBool("SpecialEffectTrigger"));
        }

        [Fact]
        public void TheRocketsListenToThePlayStateOnceAndLetGoOfItWhenDestroyed()
        {
            // Reads the private OnPlayStateChanged delegate on the current game state by
            // reflection. The lambda counts the delegate's entries whose target is a ShakeCamera.
            var field = typeof(GameState).GetField("OnPlayStateChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            System.Func<int> listeners = () => ((System.Delegate)field.GetValue(Game.Instance.CurrentGameState)).GetInvocationList().Count(d => d.Target is ShakeCamera);
            // Several events, plus a walk far away and back, leave the rockets with one listener
            // rather than one per event.
            game.Run("move player 10 0 120", "frames 2", "call ShakeCamera.Do", "move player 500 0 120", "frames 30",
                "call ShakeCamera.OnPlaySound", "call ShakeCamera.OnPlaySound");
            Assert.Equal(1, listeners());

            // Destroying the rockets' object removes its listener once a frame has run for the
            // destruction to take effect.
            Object.Destroy(Machine.Find("Rockets").gameObject);
            game.Run("frames 1");
            Assert.Equal(0, listeners());
        }

        [Fact]
        public void AShakeSetUpDuringAPauseStartsPausedAndResumesWithTheLevel()
        {
            // A shake set up while paused leaves the rockets' animator disabled until the level
            // resumes.
            game.Run("move player 10 0 120", "frames 2", "key Escape", "frames 2", "call ShakeCamera.Do");
            Animator rockets = Machine.Find("Rockets").GetComponent<Animator>();
            Assert.False(rockets.enabled);
            game.Run("key Escape", "frames 2");
            Assert.True(rockets.enabled);
        }

        [Fact]
        public void ALevelSoundStoppedBeforeThePauseStaysStoppedAfterIt()
        {
            // A sound stopped by its own event before the pause is not restarted when the level
            // resumes.
            game.Run("move player 10 0 120", "frames 2", "call LevelSound.OnSoundStop");
            Assert.DoesNotContain("audio Machine", game.Show());
            game.Run("key Escape", "frames 2", "key Escape", "frames 2");
            Assert.Contains("play state: PLAY", game.Show());
            Assert.DoesNotContain("audio Machine", game.Show());
        }

        [Fact]
        public void TheMachineGetsARandomSpeedAndTheSecondLevelsPlacedExtraItsRandomGroupsRange()
        {
            // The machine's animator speed falls within 0.5 to 1.5, and its AnimatorRandomizer is
            // no longer on it.
            Assert.InRange(Machine.GetComponent<Animator>().speed, 0.5f, 1.5f);
            Assert.Null(Machine.GetComponent<AnimatorRandomizer>());

            // Winning the first level and continuing loads the second. There the single RndAnim
            // sits at x 10 with its group's range of 0.5 to 1.
            game.Run("move player 39 0 0", "frames 400", "call WinViewController.OnContinueClick", "frames 60");
            RndAnim extra = Object.FindObjectsOfType<RndAnim>().Single();
            Assert.Equal(10f, extra.transform.position.x);
            Assert.Equal(0.5f, extra.minValue);
            Assert.Equal(1f, extra.maxValue);
        }
    }
}
