using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.States;
using UnityEngine;

namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// The object of the main scene that owns the game: its settings, its play state and its
    /// modes. Each frame it updates the input, then the active mode.
    /// </summary>
    public class Game : MonoBehaviour
    {
        public static Game Instance { get; private set; }

        public GameSettings CurrentGameSettings { get; protected set; }
        public GameState CurrentGameState { get; protected set; }
        public IStateMachine Modes { get; protected set; }

        public GameMode CurrentGameMode
        {
            get { return Modes != null ? Modes.CurrentState as GameMode : null; }
        }

        public bool InFocus { get; private set; } = true;

        protected virtual void Awake()
        {
            Instance = this;
            Modes = new StateMachine();
        }

        public void ActivateGameMode(string modeName)
        {
            Modes.ActivateState(modeName);
        }

        protected void AddGameMode(GameMode gameMode)
        {
            Modes.AddState(gameMode);
        }

        /// <summary>
        /// Tells the active mode's managers about every change of the play state.
        /// </summary>
        protected void OnPlayStateChanged(PlayStateTypes prevState, PlayStateTypes newState)
        {
            if (CurrentGameMode != null)
                CurrentGameMode.PlayStateChanged(prevState, newState);
        }

        protected virtual void Update()
        {
            InputManager.Instance.Update(Time.deltaTime);
            if (CurrentGameMode != null)
                CurrentGameMode.Update();
        }

        protected virtual void LateUpdate()
        {
            if (CurrentGameMode != null)
                CurrentGameMode.LateUpdate();
            InputManager.Instance.LateUpdate();
        }

        private void OnApplicationFocus(bool focus)
        {
            InFocus = focus;
        }
    }
}
