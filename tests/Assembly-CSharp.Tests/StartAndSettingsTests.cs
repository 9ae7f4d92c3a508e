/*
 * Checks start-up and the settings screen. Settings applied with OnChange survive a fresh Start,
 * while changes left with OnBack or Escape are dropped. OnDefault restores the defaults only after
 * its confirm popup. The class also checks input-source switching between gamepad and keyboard. No
 * new game is started, so each test begins in the menu that the fixture's construction leaves up.
 */
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.Core;
using UnityEngine;
using Xunit;

namespace Assembly_CSharp.Tests
{
    public class StartAndSettingsTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void TheGameStartsInTheMainMenu()
        {
            string screen = game.Show();

            Assert.Contains("mode: MenuGameMode", screen);
            Assert.Contains("screen MenuViewController (top)", screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AppliedSettingsAreKeptAcrossStarts()
        {
            game.Run("call MenuViewController.Settings",
                "call SettingsViewController.OnSetMusic 0.3",
                "call SettingsViewController.OnSetSubtitles 0",
                "call SettingsViewController.OnChange",
                "frames 5");

            // Start runs the game again from the beginning, so the values seen next must come from
            // stored settings.
            game.Start();
            game.Run("call MenuViewController.Settings");

            string screen = game.Show();
            Assert.Contains("slider MusicSlider: 0.3", screen);
            Assert.Contains("switcher SubtitlesSwitcher: 0", screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChangeLeftWithBackIsDropped()
        {
            game.Run("call MenuViewController.Settings",
                "call SettingsViewController.OnSetMusic 0.5",
                "call SettingsViewController.OnBack",
                "frames 3",
                "call MenuViewController.Settings");

            // 0.8 is the music volume the game starts with. Both the slider and
            // CurrentGameSettings still hold it after the 0.5 change was left.
            Assert.Contains("slider MusicSlider: 0.8", game.Show());
            Assert.Equal(0.8f, Game.Instance.CurrentGameSettings.GetParamValue<float>("musicVolume"));

            // Escape drops the change just as OnBack does.
            game.Run("call SettingsViewController.OnSetMusic 0.5", "frames 1", "key Escape", "frames 3", "call MenuViewController.Settings");
            Assert.Contains("slider MusicSlider: 0.8", game.Show());
        }

        [Fact]
        public void DefaultsComeBackAfterTheConfirmPopup()
        {
            game.Run("call MenuViewController.Settings",
                "call SettingsViewController.OnSetMusic 0.2",
                "call SettingsViewController.OnSetSubtitles 0",
                "call SettingsViewController.OnChange",
                "frames 3",
                "call MenuViewController.Settings",
                "call SettingsViewController.OnDefault");
            // OnDefault only opens the confirm popup; the defaults apply once it is confirmed.
            Assert.Contains("screen ConfirmViewController (top)", game.Show());

            game.Run("call ConfirmViewController.OnConfirm", "frames 5", "call MenuViewController.Settings");

            string screen = game.Show();
            Assert.Contains("slider MusicSlider: 0.8", screen);
            Assert.Contains("switcher SubtitlesSwitcher: 1", screen);
        }

        [Fact]
        public void AGamepadButtonSwitchesTheInputSourceAndAKeySwitchesItBack()
        {
            var sources = new System.Collections.Generic.List<INPUT_SOURCE>();
            // Records each source change in order. The finally block unsubscribes, so the handler
            // on the singleton does not outlive the test.
            InputManager.Instance.OnChangeInputSource += sources.Add;
            try
            {
                game.Run("key JoystickButton0");
                Assert.Equal(INPUT_SOURCE.GAMEPAD, InputManager.Instance.currentInputSource);

                game.Run("key Return");
                Assert.Equal(INPUT_SOURCE.KEYBOARD, InputManager.Instance.currentInputSource);
                // Exactly two changes occur, one per switch, in the order of the key presses.
                Assert.Equal(new[] { INPUT_SOURCE.GAMEPAD, INPUT_SOURCE.KEYBOARD }, sources);
            }
            finally
            {
                InputManager.Instance.OnChangeInputSource -= sources.Add;
            }
        }
    }
}
