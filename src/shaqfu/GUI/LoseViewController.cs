/*
 * Raises LoadCheckpointEvent, or a game mode change toward the menu, from its buttons or from
 * gamepad A and B while it is the top screen; what each event does is up to its subscribers.
 */
using System;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.GUI.Events;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Defeat screen: replays the level from its last checkpoint or leaves for the main menu.
    /// </summary>
    public class LoseViewController : BaseViewController
    {
        public RawImage Back;

        public event EventHandler<EventArgs> LoadCheckpointEvent;

        public void Update()
        {
            if (!IsOnTop)
            {
                return;
            }

            // Keyboard and mouse reach these two actions only through the on-screen buttons.
            if (InputManager.Instance.IsInputFromGamepad)
            {
                if (InputManager.Instance.GetGamepadButtonDown("A Button"))
                {
                    OnLoadCheckpointClick();
                }

                if (InputManager.Instance.GetGamepadButtonDown("B Button"))
                {
                    OnExitClick();
                }
            }
        }

        public void OnLoadCheckpointClick()
        {
            OnClick(1);
            // Copying the handler first means an unsubscription between the check and the call
            // cannot leave it null.
            var handler = LoadCheckpointEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void OnExitClick()
        {
            OnClick(2);
            InvokeGameModeChangeEvent(new StrEventArg("MenuGameMode"));
        }
    }
}
