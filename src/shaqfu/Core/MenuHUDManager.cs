/*
 * Runs the main menu's screens: it finds each view controller under the object tagged "GUISystem",
 * registers it with the base HUD manager, and wires its events to handlers that decide which
 * screen shows next. Starting a new game or picking a chapter writes a MenuLoadLevelInfo into the
 * current MenuGameMode's DirtyLevelInfo and then shows a loading screen whose picture is looked up
 * by scene name. The fields levelIndex and _chapterViewControllerIndex carry the chosen level and
 * chapter screen from level selection to chapter selection and to closing a movie. Confirm and
 * difficulty dialogs take callbacks, and the callback result picks the next screen.
 */
namespace com.lordazo.shaqfu.Core
{
    using com.lordazo.DRAROLOR.Core;
    using com.lordazo.shaqfu.GUI;
    using com.lordazo.shaqfu.GUI.Events;
    using com.lordazo.shaqfu.Managers;
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class MenuHUDManager : UIHudManager
    {
        private MenuViewController menuViewController;
        private SettingsViewController settingsViewController;
        private KeyboardViewController keyboardViewController;
        private GamepadViewController gamepadViewController;
        /// <summary>
        /// Holds every ChapterViewController under the GUI root, inactive ones included, and is
        /// indexed by _chapterViewControllerIndex.
        /// </summary>
        private ChapterViewController[] chapterViewControllers;
        private LoadingViewController loadingViewController;
        private ConfirmViewController confirmViewController;
        private DifficultyViewController difficultyViewController;
        private MovieViewController movieViewController;
        private CreditsViewController creditsViewController;
        private BestiaryViewController bestiaryViewController;
        private WinViewController winViewController;
        private LoseViewController loseViewController;
        private NotifyViewController notifyViewController;
        /// <summary>
        /// Level picked by the last OnSelectLevelEvent; OnSelectChapterEvent uses it to build the
        /// load info, and OnCloseMovie uses it to reopen the chapter screen.
        /// </summary>
        private int levelIndex;
        /// <summary>
        /// Chapter screen treated as current; it is set to 0 whenever a level is selected while
        /// that screen is not active.
        /// </summary>
        private int _chapterViewControllerIndex;

        /// <summary>
        /// The level-starting handlers cast base.CurrentGameMode to MenuGameMode, so this manager
        /// is meant to run under that mode.
        /// </summary>
        public MenuHUDManager(com.lordazo.DRAROLOR.Core.GameMode pGameMode) : base(pGameMode)
        {
        }

        public override void Init()
        {
            // Base setup runs first, then the controller lookup fills the fields that the event
            // wiring and handlers use without null checks.
            base.Init();
            this.FindViewControllers();
        }

        public void ShowLoadingScreen(string levelName)
        {
            this.HideAllViewControllers();
            // A null or empty name gives no texture; otherwise, for example, levelName "Dojo"
            // loads "GUI/Textures/Loading/Loading_Dojo", and the "as" cast gives null if the
            // resource is not a Texture.
            Texture loadingTexture = !string.IsNullOrEmpty(levelName) ? (com.lordazo.DRAROLOR.RMS.ResourceManager.LoadUnityResource("GUI/Textures/Loading/Loading_" + levelName, typeof(Texture)) as Texture) : null;
            this.loadingViewController.Show(loadingTexture, true);
            // The win and lose screens get the same texture as their backdrop, so they match the
            // level being loaded.
            this.winViewController.Back.texture = this.loseViewController.Back.texture = loadingTexture;
        }

        public void ShowCredits(bool fromSession)
        {
            // The menu is hidden at once here, while OnCreditsEvent shows credits only from the
            // menu's Hide callback.
            this.menuViewController.Hide();
            // Passes on whether credits were opened from a session rather than from the menu.
            this.creditsViewController.FromSession = fromSession;
            this.creditsViewController.Show();
            AudioManager.Instance.SetMainTheme(ShaqFuGame.Instance.GetConfigString("creditsTheme"));
        }

        protected void FindViewControllers()
        {
            // This needs a GameObject tagged "GUISystem"; without one FindGameObjectWithTag
            // returns null and reading transform throws.
            Transform guiSystem = GameObject.FindGameObjectWithTag("GUISystem").transform;
            // Each lookup is guarded by a null check, so a second call keeps the existing
            // references and does not register the same controller twice.
            if (null == this.menuViewController)
            {
                // Passing true includes inactive children, and [0] takes the first match, so a
                // missing controller throws IndexOutOfRangeException here.
                this.menuViewController = guiSystem.GetComponentsInChildren<MenuViewController>(true)[0];
                base.AddViewController(this.menuViewController);
            }
            if (this.chapterViewControllers == null)
            {
                // Chapter screens are kept as a whole array and each one is registered, because
                // several can exist.
                this.chapterViewControllers = guiSystem.GetComponentsInChildren<ChapterViewController>(true);
                foreach (ChapterViewController chapterViewController in this.chapterViewControllers)
                {
                    base.AddViewController(chapterViewController);
                }
            }
            if (null == this.loadingViewController)
            {
                this.loadingViewController = guiSystem.GetComponentsInChildren<LoadingViewController>(true)[0];
                base.AddViewController(this.loadingViewController);
            }
            if (null == this.settingsViewController)
            {
                this.settingsViewController = guiSystem.GetComponentsInChildren<SettingsViewController>(true)[0];
                base.AddViewController(this.settingsViewController);
            }
            if (null == this.keyboardViewController)
            {
                this.keyboardViewController = guiSystem.GetComponentsInChildren<KeyboardViewController>(true)[0];
                base.AddViewController(this.keyboardViewController);
            }
            if (null == this.gamepadViewController)
            {
                this.gamepadViewController = guiSystem.GetComponentsInChildren<GamepadViewController>(true)[0];
                base.AddViewController(this.gamepadViewController);
            }
            if (null == this.confirmViewController)
            {
                this.confirmViewController = guiSystem.GetComponentsInChildren<ConfirmViewController>(true)[0];
                base.AddViewController(this.confirmViewController);
            }
            if (null == this.difficultyViewController)
            {
                this.difficultyViewController = guiSystem.GetComponentsInChildren<DifficultyViewController>(true)[0];
                base.AddViewController(this.difficultyViewController);
            }
            if (null == this.movieViewController)
            {
                this.movieViewController = guiSystem.GetComponentsInChildren<MovieViewController>(true)[0];
                base.AddViewController(this.movieViewController);
            }
            if (null == this.creditsViewController)
            {
                this.creditsViewController = guiSystem.GetComponentsInChildren<CreditsViewController>(true)[0];
                base.AddViewController(this.creditsViewController);
            }
            if (null == this.bestiaryViewController)
            {
                this.bestiaryViewController = guiSystem.GetComponentsInChildren<BestiaryViewController>(true)[0];
                base.AddViewController(this.bestiaryViewController);
            }
            if (null == this.winViewController)
            {
                this.winViewController = guiSystem.GetComponentsInChildren<WinViewController>(true)[0];
                base.AddViewController(this.winViewController);
            }
            if (null == this.loseViewController)
            {
                this.loseViewController = guiSystem.GetComponentsInChildren<LoseViewController>(true)[0];
                base.AddViewController(this.loseViewController);
            }
            if (null == this.notifyViewController)
            {
                this.notifyViewController = guiSystem.GetComponentsInChildren<NotifyViewController>(true)[0];
                base.AddViewController(this.notifyViewController);
            }
        }

        protected override void ShowCustomViewControllers()
        {
            // Hook for the base manager: the menu is the screen shown by default.
            this.menuViewController.Show();
        }

        public void ShowMenuViewController()
        {
            this.menuViewController.Show();
        }

        protected override void SubscribeEventHandlers()
        {
            // Base handlers are subscribed first, then each screen's events are routed to the
            // handlers below.
            base.SubscribeEventHandlers();
            this.menuViewController.NewGameEvent += new EventHandler<IntEventArg>(this.OnNewGameEvent);
            this.menuViewController.SelectLevelEvent += new EventHandler<IntEventArg>(this.OnSelectLevelEvent);
            this.menuViewController.SettingsEvent += new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.menuViewController.CreditsEvent += new EventHandler<IntEventArg>(this.OnCreditsEvent);
            this.menuViewController.BestiaryEvent += new EventHandler<IntEventArg>(this.OnBestiaryEvent);
            this.menuViewController.QuitGameEvent += new EventHandler<EventArgs>(this.OnQuitGameEvent);
            // Every chapter screen shares the same handlers, and OnBackChapterEvent tells them
            // apart by the sender.
            foreach (ChapterViewController controller in this.chapterViewControllers)
            {
                controller.SelectLevelEvent += new EventHandler<IntEventArg>(this.OnSelectLevelEvent);
                controller.SelectChapterEvent += new EventHandler<IntEventArg>(this.OnSelectChapterEvent);
                controller.BackEvent += new EventHandler<EventArgs>(this.OnBackChapterEvent);
                controller.PlayMovieEvent += new EventHandler<StrEventArg>(this.OnPlayMovieEvent);
            }
            this.settingsViewController.BackEvent += new EventHandler<EventArgs>(this.OnBackEvent);
            this.settingsViewController.GamepadEvent += new EventHandler<EventArgs>(this.OnGamepadEvent);
            this.settingsViewController.KeyboardEvent += new EventHandler<EventArgs>(this.OnKeyboardEvent);
            // Back from the keyboard and gamepad screens goes to OnSettingsEvent, which returns
            // the player to settings instead of the menu.
            this.keyboardViewController.BackEvent += new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.gamepadViewController.BackEvent += new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.creditsViewController.BackEvent += new EventHandler<EventArgs>(this.OnCloseCredits);
            this.bestiaryViewController.BackEvent += new EventHandler<EventArgs>(this.OnBackEvent);
            this.bestiaryViewController.PlayMovieEvent += new EventHandler<StrEventArg>(this.OnPlayMovieEvent);
            this.movieViewController.ResumeEvent += new EventHandler<EventArgs>(this.OnCloseMovie);
        }

        protected override void UnsubscribeEventHandlers()
        {
            // This must mirror SubscribeEventHandlers: removing a new delegate for the same method
            // and instance detaches the earlier one, and any handler left out stays attached.
            base.UnsubscribeEventHandlers();
            this.menuViewController.NewGameEvent -= new EventHandler<IntEventArg>(this.OnNewGameEvent);
            this.menuViewController.SelectLevelEvent -= new EventHandler<IntEventArg>(this.OnSelectLevelEvent);
            this.menuViewController.SettingsEvent -= new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.menuViewController.CreditsEvent -= new EventHandler<IntEventArg>(this.OnCreditsEvent);
            this.menuViewController.BestiaryEvent -= new EventHandler<IntEventArg>(this.OnBestiaryEvent);
            this.menuViewController.QuitGameEvent -= new EventHandler<EventArgs>(this.OnQuitGameEvent);
            foreach (ChapterViewController controller in this.chapterViewControllers)
            {
                controller.SelectLevelEvent -= new EventHandler<IntEventArg>(this.OnSelectLevelEvent);
                controller.SelectChapterEvent -= new EventHandler<IntEventArg>(this.OnSelectChapterEvent);
                controller.BackEvent -= new EventHandler<EventArgs>(this.OnBackChapterEvent);
                controller.PlayMovieEvent -= new EventHandler<StrEventArg>(this.OnPlayMovieEvent);
            }
            this.settingsViewController.BackEvent -= new EventHandler<EventArgs>(this.OnBackEvent);
            this.settingsViewController.GamepadEvent -= new EventHandler<EventArgs>(this.OnGamepadEvent);
            this.settingsViewController.KeyboardEvent -= new EventHandler<EventArgs>(this.OnKeyboardEvent);
            this.keyboardViewController.BackEvent -= new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.gamepadViewController.BackEvent -= new EventHandler<EventArgs>(this.OnSettingsEvent);
            this.creditsViewController.BackEvent -= new EventHandler<EventArgs>(this.OnCloseCredits);
            this.bestiaryViewController.BackEvent -= new EventHandler<EventArgs>(this.OnBackEvent);
            this.bestiaryViewController.PlayMovieEvent -= new EventHandler<StrEventArg>(this.OnPlayMovieEvent);
            this.movieViewController.ResumeEvent -= new EventHandler<EventArgs>(this.OnCloseMovie);
        }

        private void OnNewGameEvent(object sender, IntEventArg eventArgs)
        {
            // With saved progress, the player first confirms a reset, then picks a difficulty;
            // without progress, the difficulty dialog opens straight away.
            if (ShaqFuGame.Instance.Profile.DoesProgressExist())
            {
                this.confirmViewController.Show(Localization.GetValue("EXIT_MENU_RESET_TITLE"), Localization.GetValue("EXIT_MENU_RESET_TXT"), delegate (bool result) {
                    if (result)
                    {
                        this.difficultyViewController.Show(Localization.GetValue("LVL_DIF_CAPTION"), null, delegate (bool difficultyChosen) {
                            if (difficultyChosen)
                            {
                                // eventArgs is captured by the closures, and its IntData is the
                                // level index that StartNewGame loads.
                                this.StartNewGame(eventArgs);
                            }
                            else
                            {
                                this.menuViewController.Show();
                            }
                        });
                    }
                    else
                    {
                        this.menuViewController.Show();
                    }
                });
            }
            else
            {
                this.difficultyViewController.Show(Localization.GetValue("LVL_DIF_CAPTION"), null, delegate (bool result) {
                    if (result)
                    {
                        this.StartNewGame(eventArgs);
                    }
                    else
                    {
                        this.menuViewController.Show();
                    }
                });
            }
        }

        private void StartNewGame(IntEventArg eventArgs)
        {
            // The difficulty chosen in the dialog is read before Reset and written back after it,
            // so the reset keeps that choice.
            int difficultly = ShaqFuGame.Instance.Profile.Difficulty;
            ShaqFuGame.Instance.Profile.Reset();
            ShaqFuGame.Instance.Profile.Difficulty = difficultly;
            MenuGameMode gameMode = (MenuGameMode)base.CurrentGameMode;
            // Chapter 0 of the chosen level is queued, so IntData 2 gives MenuLoadLevelInfo(2, 0,
            // -1).
            gameMode.DirtyLevelInfo = new MenuLoadLevelInfo(eventArgs.IntData, 0, -1);
            // While a load is already running, the level info is still replaced, but no second
            // loading screen is shown.
            if (!LevelManager.Instance.IsLoading)
            {
                // IntData indexes LevelDatas directly; a value outside its range throws.
                this.ShowLoadingScreen(ShaqFuGame.Instance.LevelDatas[eventArgs.IntData].SceneName);
            }
        }

        private void OnSelectLevelEvent(object sender, IntEventArg eventArgs)
        {
            bool shift;
            this.levelIndex = eventArgs.IntData;
            // Counts as held if either Shift key or the "RB Button" or "LB Button" input is down.
            shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            shift |= Input.GetButton("RB Button") || Input.GetButton("LB Button");
            // The chapter screen is chosen inside the callback given to the menu's Hide, which
            // reopens the current chapter screen if it is active and otherwise resets to screen 0.
            this.menuViewController.Hide(delegate {
                if (this.chapterViewControllers[this._chapterViewControllerIndex].gameObject.activeSelf)
                {
                    this.chapterViewControllers[this._chapterViewControllerIndex].Show(this.levelIndex);
                }
                else if (shift)
                {
                    this.chapterViewControllers[this._chapterViewControllerIndex = 0].Show(this.levelIndex);
                }
                else
                {
                    this.chapterViewControllers[this._chapterViewControllerIndex = 0].Show(this.levelIndex);
                }
            });
        }

        private void OnSettingsEvent(object sender, EventArgs eventArgs)
        {
            // Also the back target of the keyboard and gamepad screens.
            this.settingsViewController.Show();
        }

        private void OnGamepadEvent(object sender, EventArgs eventArgs)
        {
            // Tells the gamepad screen that settings opened it.
            this.gamepadViewController.IsOpenedFromSettings = true;
            this.gamepadViewController.Show();
        }

        private void OnKeyboardEvent(object sender, EventArgs eventArgs)
        {
            this.keyboardViewController.Show();
        }

        private void OnCreditsEvent(object sender, IntEventArg eventArgs)
        {
            // Credits open from the Hide callback, FromSession is left untouched, and the music
            // switches to the configured credits theme.
            this.menuViewController.Hide(new Action(this.creditsViewController.Show));
            AudioManager.Instance.SetMainTheme(ShaqFuGame.Instance.GetConfigString("creditsTheme"));
        }

        private void OnBestiaryEvent(object sender, IntEventArg eventArgs)
        {
          // The bestiary is shown without hiding the menu.
          this.bestiaryViewController.Show();
        }

        private void OnSelectChapterEvent(object sender, IntEventArg eventArgs)
        {
            int chapterIndex = eventArgs.IntData;

            MenuGameMode gameMode = (MenuGameMode)base.CurrentGameMode;
            // The level comes from the earlier OnSelectLevelEvent and the chapter from this event,
            // so selecting level 1 and then chapter 3 queues MenuLoadLevelInfo(1, 3, -1) and the
            // loading screen for LevelDatas[1].SceneName.
            gameMode.DirtyLevelInfo = new MenuLoadLevelInfo(this.levelIndex, chapterIndex, -1);
            if (!LevelManager.Instance.IsLoading)
            {
                this.ShowLoadingScreen(ShaqFuGame.Instance.LevelDatas[this.levelIndex].SceneName);
            }
        }

        private void OnBackEvent(object sender, EventArgs eventArgs)
        {
            // Every chapter screen, settings and the bestiary are hidden whatever the sender, so
            // one handler serves Back from both settings and the bestiary.
            foreach (ChapterViewController controller in this.chapterViewControllers)
            {
                controller.Hide();
            }
            this.settingsViewController.Hide();
            this.bestiaryViewController.Hide();
            this.menuViewController.Show();
        }

        private void OnCloseCredits(object sender, EventArgs eventArgs)
        {
            // Restores the menu music that the credits handlers replaced with the credits theme.
            AudioManager.Instance.SetMainTheme(ShaqFuGame.Instance.GetConfigString("menuTheme"));
            this.creditsViewController.Hide();
            this.menuViewController.Show();
        }

        private void OnBackChapterEvent(object sender, EventArgs eventArgs)
        {
            (sender as ChapterViewController).Hide(delegate {
                this.menuViewController.Show();
            });
        }

        private void OnQuitGameEvent(object sender, EventArgs eventArgs)
        {
            // A quit request is ignored while any chapter, settings, bestiary, credits or movie
            // screen is active, so it only acts from the menu itself.
            foreach (ChapterViewController controller in this.chapterViewControllers)
            {
                if (controller.gameObject.activeSelf)
                {
                    return;
                }
            }
            if (((this.settingsViewController.gameObject.activeSelf || this.bestiaryViewController.gameObject.activeSelf) || this.creditsViewController.gameObject.activeSelf) || this.movieViewController.gameObject.activeSelf)
            {
                return;
            }
            this.confirmViewController.Show(Localization.GetValue("EXIT_GAME_POP_TITLE"), Localization.GetValue("EXIT_GAME_POP_TXT"), delegate (bool result) {
                if (result)
                {
                    // The menu is shown again on both answers; Application.Quit has no effect in
                    // the Unity editor.
                    this.menuViewController.Show();
                    Application.Quit();
                }
                else
                {
                    this.menuViewController.Show();
                }
            });
        }

        private void OnPlayMovieEvent(object sender, StrEventArg eventArgs)
        {
            // The bestiary is deactivated directly instead of through Hide, and OnCloseMovie
            // brings it back with ShowWithoutAnim.
            this.bestiaryViewController.gameObject.SetActive(false);
            this.movieViewController.Show();
            // The "Movie" audio snapshot applies at once because the transition time is 0.
            AudioManager.Instance.TransitionToSnapshots("Movie", 0f);
            // The coroutine runs on the movie controller, so deactivating that object in
            // OnCloseMovie also stops it; StringData names the movie to load.
            this.movieViewController.StartCoroutine(this.movieViewController.LoadAndPlay(eventArgs.StringData, false, null));
        }

        private void OnCloseMovie(object sender, EventArgs eventArgs)
        {
            // Switches back to the "Menu" audio snapshot, then deactivates the movie screen and
            // removes it from the base manager's controllers without animation.
            AudioManager.Instance.TransitionToSnapshots("Menu", 0f);
            this.movieViewController.gameObject.SetActive(false);
            PopViewController(this.movieViewController, false);
            // A movie chapter was started from the chapter screen, which is still open: back to it.
            if (this.chapterViewControllers[this._chapterViewControllerIndex].gameObject.activeSelf)
            {
                this.chapterViewControllers[this._chapterViewControllerIndex].Show(this.levelIndex);
                return;
            }
            // Otherwise the movie came from the bestiary, which OnPlayMovieEvent had deactivated,
            // so it is reopened without animation.
            this.bestiaryViewController.ShowWithoutAnim();
        }

        public override void ShowNotificationPopup(string caption, string text, Action onOk)
        {
            // Notifications go to the dedicated notify screen, and onOk is passed along for it to
            // call.
            this.notifyViewController.Show(caption, text, onOk);
        }
    }
}
