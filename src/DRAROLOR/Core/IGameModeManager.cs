using com.lordazo.DRAROLOR.Utils;
using com.lordazo.DRAROLOR.Utils.States;

namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// Lifecycle hooks for a manager attached to a game mode.
    /// </summary>
    public interface IGameModeManager
    {
        void Init();

        void PreInit();

        void Activate();

        void Deactivate();

        /// <summary>
        /// Pairs with PreInit, giving a preparation step before deactivation as well as before
        /// initialization.
        /// </summary>
        void PreDeactivate();

        /// <summary>
        /// Called when the play state changes.
        /// </summary>
        /// <param name="prevState">Previous state.</param>
        /// <param name="newState">Actual state.</param>
        void PlayStateChanged(PlayStateTypes prevState, PlayStateTypes newState);
    }
}
