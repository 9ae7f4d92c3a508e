/*
 * Represents one state of the game, with optional HUD and camera managers and an optional entity
 * world. Activate and Deactivate move Status through Activating to Activated and through
 * Deactivating to Deactivated, raising StatusChangedEvent at each step and calling the managers in
 * between. The first Activate also runs PreInitMode and then InitMode, once only. Update and
 * LateUpdate forward to the world first, then to the HUD manager when it implements IUpdateable.
 * Every manager call is guarded, so any of the three may be left null.
 */
using System;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Utils.States;

namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// A state of the game (the menu, a play session) with its screens, its camera and, for modes
    /// that have entities, its entity world. The managers are initialised on the first activation;
    /// while active the mode runs its world and its updateable screens each frame.
    /// </summary>
    public class GameMode : IGameMode
    {
        private bool initialized;

        public GameMode(string name)
        {
            Name = name;
            // A new mode starts Deactivated; PrevStatus keeps its default until the first
            // SetStatus.
            Status = StateStatusEnum.Deactivated;
        }

        public event EventHandler<StateStatusEventArgs> StatusChangedEvent;

        public string Name { get; private set; }
        public StateStatusEnum PrevStatus { get; private set; }
        public StateStatusEnum Status { get; private set; }
        public bool WasCleared { get; private set; }

        public GMHUDManager HUDManager { get; set; }
        public GMCameraManager CameraManager { get; set; }
        public EntityWorld EntityWorld { get; set; }

        public bool IsActive
        {
            get { return Status == StateStatusEnum.Activated; }
        }

        public virtual void PreInitMode()
        {
            if (HUDManager != null)
                HUDManager.PreInit();
            if (CameraManager != null)
                CameraManager.PreInit();
        }

        /// <summary>
        /// Initialises the camera before the HUD, the reverse of PreInitMode's order.
        /// </summary>
        public virtual void InitMode()
        {
            if (CameraManager != null)
                CameraManager.Init();
            if (HUDManager != null)
                HUDManager.Init();
        }

        public virtual void Activate()
        {
            SetStatus(StateStatusEnum.Activating);
            // The flag is set before PreInitMode and InitMode run, so an Activate re-entered from
            // within them skips initialisation rather than repeating it.
            if (!initialized)
            {
                initialized = true;
                PreInitMode();
                InitMode();
            }
            // Clear sets WasCleared; each activation resets it.
            WasCleared = false;
            if (CameraManager != null)
                CameraManager.Activate();
            if (HUDManager != null)
                HUDManager.Activate();
            SetStatus(StateStatusEnum.Activated);
        }

        public virtual void Deactivate()
        {
            SetStatus(StateStatusEnum.Deactivating);
            // Tears down in the reverse order of Activate, HUD then camera, each getting
            // PreDeactivate before Deactivate.
            if (HUDManager != null)
            {
                HUDManager.PreDeactivate();
                HUDManager.Deactivate();
            }
            if (CameraManager != null)
            {
                CameraManager.PreDeactivate();
                CameraManager.Deactivate();
            }
            SetStatus(StateStatusEnum.Deactivated);
        }

        public virtual void PlayStateChanged(PlayStateTypes prevState, PlayStateTypes newState)
        {
            if (HUDManager != null)
                HUDManager.PlayStateChanged(prevState, newState);
            if (CameraManager != null)
                CameraManager.PlayStateChanged(prevState, newState);
        }

        public virtual void Update()
        {
            // The world updates before the screens, so the screens read entity state already
            // advanced this frame.
            if (EntityWorld != null)
                EntityWorld.Update();
            var updateable = HUDManager as IUpdateable;
            if (updateable != null)
                updateable.Update();
        }

        public virtual void LateUpdate()
        {
            if (EntityWorld != null)
                EntityWorld.LateUpdate();
            var updateable = HUDManager as IUpdateable;
            if (updateable != null)
                updateable.LateUpdate();
        }

        public virtual void SaveMode()
        {
            // Saving goes only through the world's factory; a mode without a world saves nothing.
            if (EntityWorld != null)
                EntityWorld.entityWorldFactory.SaveWorld();
        }

        public virtual void OnDrawGizmos()
        {
        }

        public virtual void Clear()
        {
            WasCleared = true;
        }

        private void SetStatus(StateStatusEnum status)
        {
            PrevStatus = Status;
            Status = status;
            // Both properties are set before the event is raised, so handlers already see the new
            // Status.
            if (StatusChangedEvent != null)
                StatusChangedEvent(this, new StateStatusEventArgs(PrevStatus, Status));
        }
    }
}
