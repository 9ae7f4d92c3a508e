/*
 * Drives the main menu through scripted steps sent to a GameFixture, then checks the resulting
 * screen dump and the player's Profile. Each class builds its own fixture as a field and disposes
 * it, so each test starts from a fresh game whose profile holds no progress. Steps such as "call
 * X.Y", "frames N", "axis" and "button" go to game.Run in the order given. game.Show returns a
 * text dump whose lines the asserts search, such as "screen Name (top)" for the topmost view.
 * ProfileTests checks the progress rules the menu tests lean on, including that Reset clears them.
 */
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using Xunit;

namespace Assembly_CSharp.Tests
{
    public class MainMenuTests : System.IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each Fact, so each test gets its own fixture.
        /// Dispose releases it so the next test does not see this one's state.
        /// </summary>
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// Static shortcut to the game singleton's current Profile. It is read anew on each access,
        /// so it follows whatever profile the game holds at that moment.
        /// </summary>
        private static Profile Profile
        {
            get { return ShaqFuGame.Instance.Profile; }
        }

        [Fact]
        public void ANewGameWithoutProgressAsksTheDifficultyAndRequestsTheFirstLevel()
        {
            // With no progress the menu skips the reset question and goes straight to the
            // difficulty choice. The two frames let that screen come up before Show.
            game.Run("call MenuViewController.NewGame", "frames 2");
            Assert.Contains("screen DifficultyViewController (top)", game.Show());

            // One Switcher.Next moves the choice to Hard. The next test confirms without it and
            // gets Medium, so the starting choice is Medium.
            game.Run("call Switcher.Next", "call DifficultyViewController.OnConfirm");

            Assert.Equal(Difficulty.Hard, Profile.Difficulty);
            // Level 0 at checkpoint 0 is the first level's start, and the loading screen on top
            // shows that level was requested.
            Assert.Equal(0, LevelManager.Instance.CurrentLevelIndex);
            Assert.Equal(0, LevelManager.Instance.CurrentCheckpointIndex);
            Assert.Contains("screen LoadingViewController (top)", game.Show());
        }

        [Fact]
        public void ANewGameOverProgressConfirmsTheResetFirst()
        {
            // Unlocking level 1 and scoring on level 0 counts as progress, so NewGame must ask
            // before resetting it.
            Profile.UnlockLevel(1);
            Profile.SetPoints(0, 500);

            game.Run("call MenuViewController.NewGame", "frames 2");
            Assert.Contains("Start over? Your progress will be reset.", game.Show());
            // Discard closes the question and leaves the progress untouched; the five frames let
            // the dialog close.
            game.Run("call ConfirmViewController.OnDiscard", "frames 5");
            Assert.Contains("screen MenuViewController (top)", game.Show());
            Assert.True(Profile.DoesProgressExist());

            // This time the confirm resets the profile before the difficulty screen appears.
            game.Run("call MenuViewController.NewGame", "frames 2", "call ConfirmViewController.OnConfirm", "frames 5");
            Assert.Contains("screen DifficultyViewController (top)", game.Show());
            game.Run("call DifficultyViewController.OnConfirm");

            // After the reset the unlock and points are gone, and confirming without Switcher.Next
            // keeps the starting Medium.
            Assert.False(Profile.IsChapterUnlocked(1, 0));
            Assert.Equal(0, Profile.GetPoints(0));
            Assert.Equal(Difficulty.Medium, Profile.Difficulty);
            Assert.Equal(0, LevelManager.Instance.CurrentLevelIndex);
        }

        /// <summary>
        /// Unlocks the first two chapters of level 1 with 1200 points, then opens level selection.
        /// The thirty frames let the chapter screen settle on that level.
        /// </summary>
        private void OpenChapterScreenOnTheSecondLevel()
        {
            Profile.UnlockChapter(1, 0);
            Profile.UnlockChapter(1, 1);
            Profile.SetPoints(1, 1200);
            game.Run("call MenuViewController.SelectLevel", "frames 30");
        }

        private void SelectNextChapter()
        {
            // A one-frame downward push on the vertical axis, then released, moves the chapter
            // selection by one entry. The trailing frames let the screen update before the next
            // move.
            game.Run("axis Vertical -1", "frames 1", "axis Vertical 0", "frames 30");
        }

        [Fact]
        public void TheChapterScreenListsChaptersWithLockAndPointsAndRequestsAnUnlockedOne()
        {
            OpenChapterScreenOnTheSecondLevel();

            string screen = game.Show();
            Assert.Contains("screen ChapterViewController (top)", screen);
            // The caption is level 1's name and Points shows its stored 1200; the first chapter is
            // selected on opening.
            Assert.Contains("text Caption: \"The Tower\"", screen);
            Assert.Contains("text Points: \"1200\"", screen);
            Assert.Contains("text Name: \"Lobby\"", screen);
            Assert.DoesNotContain("Penthouse", screen);

            // Playing the unlocked first chapter requests level 1 at checkpoint 0.
            game.Run("call ChapterViewController.OnPlay");

            Assert.Equal(1, LevelManager.Instance.CurrentLevelIndex);
            Assert.Equal(0, LevelManager.Instance.CurrentCheckpointIndex);
        }

        [Fact]
        public void ALockedChapterIsRefused()
        {
            // Two moves down land on chapter 2, which stays locked because only chapters 0 and 1
            // were unlocked.
            OpenChapterScreenOnTheSecondLevel();
            SelectNextChapter();
            SelectNextChapter();

            game.Run("call ChapterViewController.OnPlay", "frames 2");

            // Play is refused: nothing loads and the chapter screen stays. LoadLevel itself also
            // returns false for the locked pair (1, 2).
            Assert.False(LevelManager.Instance.IsLoading);
            Assert.Contains("screen ChapterViewController (top)", game.Show());
            Assert.False(LevelManager.Instance.LoadLevel(1, 2));

            // Setting DirtyLevelInfo by hand to the locked chapter shows that the menu mode drops
            // such a request. After two frames the field is cleared and the main menu is back
            // instead of a load.
            var menuMode = (MenuGameMode)Game.Instance.CurrentGameMode;
            menuMode.DirtyLevelInfo = new MenuLoadLevelInfo(1, 2);
            game.Run("frames 2");
            Assert.Null(menuMode.DirtyLevelInfo);
            Assert.Contains("screen MenuViewController (top)", game.Show());
        }

        [Fact]
        public void AMovieChapterPlaysItsMovieAndMarksItPlayed()
        {
            // One move down selects chapter 1, which is unlocked and carries a movie.
            OpenChapterScreenOnTheSecondLevel();
            SelectNextChapter();

            game.Run("call ChapterViewController.OnPlay");
            string screen = game.Show();
            Assert.Contains("screen MovieViewController (top)", screen);
            Assert.Contains("snapshot Movie", screen);

            // Seventy frames let the movie finish. It is then recorded as played under "Movie2"
            // and the chapter screen comes back.
            game.Run("frames 70");
            Assert.True(Profile.WasMoviePlayed("Movie2"));
            Assert.Contains("screen ChapterViewController (top)", game.Show());

            game.Run("call ChapterViewController.Back", "frames 60");
            Assert.Contains("screen MenuViewController (top)", game.Show());
            // Host.Exceptions collects errors raised while the steps ran; an empty list means
            // going back through the screens threw nothing.
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheCreditsRollWithTheirThemeAndCloseBackToTheMenuTheme()
        {
            game.Run("call MenuViewController.Credits", "frames 5");
            string screen = game.Show();
            Assert.Contains("screen CreditsViewController (top)", screen);
            Assert.Contains("\"The team\"", screen);
            Assert.Contains("\"Our players\\nOur fans\"", screen);
            // Opening the credits switches the looping music to the credits theme, and OnBack
            // switches it back to the menu theme.
            Assert.Contains("audio Credits loop", screen);

            game.Run("call CreditsViewController.OnBack", "frames 2");
            screen = game.Show();
            Assert.Contains("screen MenuViewController (top)", screen);
            Assert.Contains("audio Menu loop", screen);
        }

        [Fact]
        public void TheBestiaryShowsLockStatesAndPlaysAPlayedMovie()
        {
            // Called only for its side effect. As ProfileTests shows, the first CanPlayMovie call
            // returns true and marks the movie played, so the first movie entry shows as open.
            Profile.CanPlayMovie("Movie1");
            game.Run("call MenuViewController.Bestiary", "frames 2");
            string enemies = game.Show();
            // Items[0] is the first list entry and Items[0](Clone) a copy made from it. Before any
            // character unlock, only the first is open.
            Assert.Contains("item Items[0]: open", enemies);
            Assert.Contains("item Items[0](Clone): locked", enemies);

            game.Run("call BestiaryViewController.OpenTab 1", "frames 2");
            string movies = game.Show();
            Assert.Contains("item Items[0]: open", movies);
            Assert.Contains("item Items[0](Clone): locked", movies);

            // Submit on the selected open movie entry plays it, and after seventy frames the
            // bestiary comes back.
            game.Run("button Submit");
            Assert.Contains("screen MovieViewController (top)", game.Show());
            game.Run("frames 70");
            Assert.Contains("screen BestiaryViewController (top)", game.Show());

            // After "Boss" is unlocked, reopening the enemies tab shows no locked entry.
            Profile.UnlockCharacter("Boss");
            game.Run("call BestiaryViewController.OpenTab 0", "frames 2");
            Assert.DoesNotContain("locked", game.Show());
        }

        [Fact]
        public void KeyboardAndGamepadScreensOpenFromSettingsAndGoBackToThem()
        {
            // Each controls screen opens from Settings, and its OnBack returns to Settings rather
            // than to the main menu.
            game.Run("call MenuViewController.Settings", "call SettingsViewController.OnKeyboardControls", "frames 5");
            Assert.Contains("screen KeyboardViewController (top)", game.Show());
            game.Run("call KeyboardViewController.OnBack", "frames 5");
            Assert.Contains("screen SettingsViewController (top)", game.Show());

            game.Run("call SettingsViewController.OnGamepadControls", "frames 5");
            Assert.Contains("screen GamepadViewController (top)", game.Show());
            game.Run("call GamepadViewController.OnBack", "frames 5");
            Assert.Contains("screen SettingsViewController (top)", game.Show());
        }

        [Fact]
        public void QuitAsksFirstIsIgnoredUnderASubScreenAndEndsTheProgramOnYes()
        {
            // QuitGame first asks a question; Discard returns to the menu without asking the
            // application to quit.
            game.Run("call MenuViewController.QuitGame", "frames 2");
            Assert.Contains("Quit the game?", game.Show());
            game.Run("call ConfirmViewController.OnDiscard", "frames 5");
            Assert.Contains("screen MenuViewController (top)", game.Show());
            Assert.False(Application.QuitRequested);

            // With Settings open above the menu, QuitGame opens no question at all.
            game.Run("call MenuViewController.Settings", "call MenuViewController.QuitGame", "frames 2");
            Assert.DoesNotContain("ConfirmViewController", game.Show());
            game.Run("call SettingsViewController.OnBack", "frames 5");

            // Back on the menu, confirming the question sets Application.QuitRequested.
            game.Run("call MenuViewController.QuitGame", "frames 2", "call ConfirmViewController.OnConfirm", "frames 5");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void TheNotificationPopupShowsItsTextsAndRunsTheCallbackOnOk()
        {
            // The popup is opened directly on the current mode's HUD manager, cast to
            // UIHudManager. The callback sets answered so the check can see that it ran.
            bool answered = false;
            ((UIHudManager)Game.Instance.CurrentGameMode.HUDManager).ShowNotificationPopup("Storage", "Saving failed.", () => answered = true);
            game.Run("frames 2");
            string screen = game.Show();
            Assert.Contains("screen NotifyViewController (top)", screen);
            Assert.Contains("\"Saving failed.\"", screen);

            // OK runs the callback and closes the popup.
            game.Run("call NotifyViewController.OnOk", "frames 5");
            Assert.True(answered);
            Assert.DoesNotContain("NotifyViewController", game.Show());
        }
    }

    public class ProfileTests : System.IDisposable
    {
        private readonly GameFixture game = new GameFixture();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void ProgressRulesHoldAndAreKeptInTheSave()
        {
            // A fresh game's profile has no progress, yet chapter (0, 0) is open from the start
            // while level 1 is shut.
            var profile = ShaqFuGame.Instance.Profile;
            Assert.False(profile.DoesProgressExist());
            Assert.True(profile.IsChapterUnlocked(0, 0));
            Assert.False(profile.IsChapterUnlocked(1, 0));

            // UnlockLevel(1) opens chapter (1, 0). Of the two scores set for level 1, 700 is the
            // one kept.
            profile.UnlockLevel(1);
            profile.SetPoints(1, 300);
            profile.SetPoints(1, 700);
            // CanPlayMovie answers true only the first time; after that the movie counts as
            // played.
            Assert.True(profile.CanPlayMovie("Movie1"));
            Assert.False(profile.CanPlayMovie("Movie1"));
            profile.UnlockCharacter("Boss");

            // A new SaveData replaces the current save, then Profile.Load returns the profile the
            // checks below read, and every value set above is found on it.
            SaveManager.Instance.CurrentSave = new SaveData();
            var loaded = Profile.Load();
            Assert.True(loaded.DoesProgressExist());
            Assert.True(loaded.IsChapterUnlocked(1, 0));
            Assert.Equal(700, loaded.GetPoints(1));
            Assert.True(loaded.WasMoviePlayed("Movie1"));
            Assert.True(loaded.WasCharacterUnlocked("Boss"));

            // Reset clears unlocks, points and played movies alike.
            loaded.Reset();
            Assert.False(loaded.DoesProgressExist());
            Assert.False(loaded.WasMoviePlayed("Movie1"));
            Assert.Equal(0, loaded.GetPoints(1));
        }
    }
}
