/*
 * Finds the mode's camera by the name of its game object when the mode initialises, and turns that
 * object on when the mode activates; the other hooks do nothing here.
 */
using UnityEngine;

namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// The camera of a game mode: the scene's camera object of that name, turned on while the mode
    /// is active.
    /// </summary>
    public class GMCameraManager : IGameModeManager
    {
        private readonly string cameraName;

        public GMCameraManager(GameMode pGameMode, string cameraName)
        {
            CurrentGameMode = pGameMode;
            this.cameraName = cameraName;
        }

        public GameMode CurrentGameMode { get; private set; }

        public Camera CurrentCamera { get; protected set; }

        public virtual void PreInit()
        {
        }

        public virtual void Init()
        {
            GameObject cameraObject = GameObject.Find(cameraName);
            // With no active object of that name, falls back to Camera.main, which may itself be
            // null; an object found without a Camera component also gives null.
            CurrentCamera = cameraObject != null ? cameraObject.GetComponent<Camera>() : Camera.main;
        }

        public virtual void Activate()
        {
            // With no camera found, activation does nothing.
            if (CurrentCamera != null)
                CurrentCamera.gameObject.SetActive(true);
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
