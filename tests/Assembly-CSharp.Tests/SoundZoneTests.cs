/*
 * Checks level sound in a new game: the torch's looping fire, the voice zone's dialogue and the
 * ambient wind zone. Each test drives the game with the fixture's text commands, such as moving
 * the player or running frames. It then reads the printed state from Show() or inspects live Unity
 * components found through World by entity name. The constructor starts a new game and Dispose
 * tears the fixture down, so every test begins with the level already running.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using UnityEngine;
using Xunit;
using static Assembly_CSharp.Tests.GameFixture;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// The first level's lane z 30: a torch whose fire sound loops at its Flame socket (x 5), a
    /// voice zone with the dialogue "intro" (x 15) and a zone with the ambient theme Wind (x 25).
    /// </summary>
    public class SoundZoneTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public SoundZoneTests()
        {
            game.StartNewGame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// Looks up the entity's index by name, takes its GameObjectComponent from the component
        /// map and returns that object's transform; the name must exist in World.
        /// </summary>
        private static Transform EntityTransform(string name)
        {
            return World.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[World.GetIndex(name)].transform;
        }

        private static AudioSource Flame
        {
            // Resolved again on every read, so each check sees the AudioSource as it is after the
            // frames just run.
            get { return EntityTransform("torch").Find("Flame").GetComponent<AudioSource>(); }
        }

        /// <summary>
        /// Returns true at the first frame after which the fire is playing. It returns false once
        /// all frames have run, and at once when frames is 0.
        /// </summary>
        private bool FlamePlaysAgainWithin(int frames)
        {
            // Runs one frame at a time rather than all at once, so the check can see a restart
            // before the sound ends again.
            for (int frame = 0; frame < frames; frame++)
            {
                game.Run("frames 1");
                if (Flame.isPlaying)
                    return true;
            }
            return false;
        }

        [Fact]
        public void TheTorchPlaysItsFireAtItsFlameSocketOnceTheLevelRuns()
        {
            Assert.Contains("audio Fire volume 1", game.Show());
            Assert.True(Flame.isPlaying);
            Assert.Equal(new Vector3(5, 0, 30), Flame.transform.position);
            Assert.Equal(AudioRolloffMode.Linear, Flame.rolloffMode);
        }

        [Fact]
        public void AStoppedFireIsPlayedAgainAfterAGapOfTwoToFourSeconds()
        {
            Flame.Stop();
            // The 110 frames must fall inside the silent gap, and the next 140 (250 in all) must
            // reach the end of the gap.
            game.Run("frames 110");
            Assert.False(Flame.isPlaying);
            Assert.True(FlamePlaysAgainWithin(140));
        }

        [Fact]
        public void ALoopingSoundWhoseSocketIsMissingLeavesTheFireLooping()
        {
            // Index 0 puts the looping source with the unfound socket ahead of the fire's own
            // source. The fire must still restart, and nothing may be thrown while handling that
            // entry.
            Map<SoundComponent>()[World.GetIndex("torch")].SoundSources.Insert(0, new CustomSoundSource { customLoop = true, socketName = "Missing" });
            Flame.Stop();
            Assert.True(FlamePlaysAgainWithin(250));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EnteringTheVoiceZoneSpeaksItsDialogueLineByLineAndEndsTheZone()
        {
            int voiceZone = World.GetIndex("voiceZone");
            // Three frames after the move to x 15 are enough for the zone to trigger.
            game.Run("move player 15 0 30", "frames 3");
            Assert.Contains("snapshot Cutscene", game.Show());
            var dialogue = World.ComponentsManager.GetComponentsMapByType<DialogueComponent>()[World.GetIndex("dialogueIndex")];
            Assert.Same(ShaqFuGame.Instance.DialogueDatas["intro"], dialogue.Dialogue);
            // The voice zone is deactivated once triggered, so it speaks only once.
            Assert.False(World.IsEntityActive(voiceZone));
            Assert.Contains("audio VO_Intro_1", game.Show());
            // After 62 more frames the second line has started.
            game.Run("frames 62");
            Assert.Contains("audio VO_Intro_2", game.Show());
        }

        [Fact]
        public void TheWindPlaysWhileThePlayerIsInItsZone()
        {
            // The box is 4 wide, so x 35 (10 units from the zone) lies outside it and x 25 inside.
            Assert.Equal(new Vector3(4, 1, 1), EntityTransform("windZone").GetComponent<BoxCollider>().size);
            game.Run("move player 25 0 30", "frames 3");
            Assert.Contains("audio Wind loop volume 1", game.Show());
            game.Run("move player 35 0 30", "frames 3");
            Assert.DoesNotContain("audio Wind", game.Show());
            game.Run("move player 25 0 30", "frames 3");
            Assert.Contains("audio Wind loop", game.Show());
        }

        [Fact]
        public void AVoiceZoneWithAmbientThemesStaysAndDropsItsDialogueAfterIt()
        {
            var zones = World.ComponentsManager.GetComponentsMapByType<InteractiveZoneComponent>();
            int windZone = World.GetIndex("windZone");
            var zone = zones[windZone];
            zone.dialogue = "intro";
            // Writes the edited component back to the map so the zone systems read the new
            // dialogue.
            zones.SetElement(windZone, zone);
            game.Run("move player 25 0 30", "frames 3");
            string screen = game.Show();
            Assert.Contains("snapshot Cutscene", screen);
            Assert.Contains("audio Wind loop", screen);
            // Unlike the plain voice zone, a zone with ambient themes stays active; only its
            // dialogue is cleared after it is spoken.
            Assert.True(World.IsEntityActive(windZone));
            Assert.Null(zones[windZone].dialogue);
        }
    }
}
