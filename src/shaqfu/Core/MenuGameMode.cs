using com.lordazo.DRAROLOR.CES;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The main menu, with the menu theme. Coming back from a level it unloads that level; when a level is asked for
    /// (DirtyLevelInfo) it has LevelManager load it once no load or unload is running, and goes
    /// back to the menu screen if the level is refused.
    /// </summary>
    public class MenuGameMode : GameMode
    {
        public MenuGameMode() : base(Constants.GAMEMODE_MAINMENU)
        {
        }

        public MenuLoadLevelInfo DirtyLevelInfo { get; set; }

        public bool ShowCredits { get; set; }

        public override void Activate()
        {
            base.Activate();
            AudioManager.Instance.SetMainTheme(ShaqFuGame.Instance.GetConfigString("menuTheme"));
            AudioManager.Instance.TransitionToSnapshots("Menu", 0f);
            if (LevelManager.Instance != null && !string.IsNullOrEmpty(LevelManager.Instance.CurrentLevelLoaded))
                LevelManager.Instance.StartCoroutine(LevelManager.Instance.UnloadLevel());
        }

        public override void Update()
        {
            base.Update();
            LevelManager levelManager = LevelManager.Instance;
            if (DirtyLevelInfo == null || levelManager == null || levelManager.IsLoading)
                return;
            MenuLoadLevelInfo info = DirtyLevelInfo;
            DirtyLevelInfo = null;
            if (!levelManager.LoadLevel(info.LevelIndex, info.ChapterIndex, info.ZoneIndex))
            {
                // A refused level (a locked chapter) leaves the loading screen for the menu.
                var menuHud = (MenuHUDManager)HUDManager;
                menuHud.HideAllViewControllers();
                menuHud.ShowMenuViewController();
            }
        }
    }
}
