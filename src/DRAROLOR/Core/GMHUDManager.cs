namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// The screens of a game mode. The mode initialises it once, then activates and deactivates it
    /// with itself.
    /// </summary>
    public class GMHUDManager : IGameModeManager
    {
        public GMHUDManager(GameMode pGameMode)
        {
            CurrentGameMode = pGameMode;
        }

        public GameMode CurrentGameMode { get; private set; }

        public virtual void PreInit()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void Activate()
        {
        }

        public virtual void PreDeactivate()
        {
        }

        public virtual void Deactivate()
        {
        }

        public virtual void PlayStateChanged(PlayStateTypes prevState, PlayStateTypes newState)
        {
        }
    }
}
