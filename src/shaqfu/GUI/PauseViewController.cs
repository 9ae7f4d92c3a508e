using System;
using com.lordazo.DRAROLOR.RIS;
using UnityEngine;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Pause menu of a session: resume, settings, or leave for the main menu.
    /// </summary>
    public class PauseViewController : BaseViewController
    {
        public event EventHandler<EventArgs> ResumeEvent;
        public event EventHandler<EventArgs> SettingsEvent;
        public event EventHandler<EventArgs> MainMenuEvent;

        /// <summary>
        /// The key that opened the pause is still down in the frame it opened, so resuming by
        /// key waits for a later frame.
        /// </summary>
        private int _shownFrame;

        public override void Show()
        {
            base.Show();
            _shownFrame = Time.frameCount;
            OnPopup();
        }

        public void Update()
        {
            if (!IsOnTop || Time.frameCount == _shownFrame)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button") || InputManager.Instance.GetGamepadButtonDown("Start Button"))
            {
                OnResumeClick();
            }
        }

        public void OnResumeClick()
        {
            OnClick(2);
            Raise(ResumeEvent);
        }

        public void OnSettingsClick()
        {
            OnClick(1);
            Raise(SettingsEvent);
        }

        public void OnMainMenuClick()
        {
            OnClick(1);
            Raise(MainMenuEvent);
        }

        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
