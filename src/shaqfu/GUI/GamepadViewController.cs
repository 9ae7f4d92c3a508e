/*
 * Shows the controller layout screen and, on PlayStation, switches between the DualShock and Vita
 * pictures. Show subscribes to PS4RemotePlay's connection event and applies the current state at
 * once; Hide unsubscribes. Escape or B calls OnBack, which after the hide coroutine cancels
 * pending settings changes on non-console platforms, raises the back event, and closes the screen
 * unless it was opened from settings.
 */
using System;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.GUI.Controllers;
using UnityEngine;
using com.lordazo.shaqfu.Core;

namespace com.lordazo.shaqfu.GUI
{
    public class GamepadViewController : BaseViewController 
	{
	    public System.Action CloseCallback;

        [SerializeField]
        private GameObject _dualshock;
        [SerializeField]
        private GameObject _vita;

        public bool IsOpenedFromSettings;
        
	    /// <summary>
	    /// Kept so Hide unsubscribes from the same instance that Show subscribed to.
	    /// </summary>
	    private PS4RemotePlay _remotePlay;

	    public override void Show()
        {
            base.Show();

            OnClick(0);

            _remotePlay = PS4RemotePlay.Instance;
            _remotePlay.OnVitaConnected += OnVitaConnected;
            OnVitaConnected(_remotePlay.IsRemotePlayActivated);
        }

		public override void Hide()
		{
			base.Hide();
		    UnsubscribeEvents();
	    }

	    private void UnsubscribeEvents()
	    {
            if (_remotePlay != null)
                _remotePlay.OnVitaConnected -= OnVitaConnected;
        }

	    public void Update()
		{
            if (!IsOnTop)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                this.OnBack();
            }
        }

		public void OnBack()
		{
            OnClick(2);

            this.StartCoroutine(this._Hide(() =>
            {

                if (!Application.isConsolePlatform)
                    Game.Instance.CurrentGameSettings.CancelChanges();
                this.InvokeBackEvent();

                if (!IsOpenedFromSettings)
                    ShaqUI.CloseScreen(this);
            }));
		}

	    private void OnVitaConnected(bool vitaConnected)
	    {
	        // On other platforms both pictures keep their inspector state.
	        if(ShaqFuGame.Instance.currentPlatform != PLATFORM.PLAY_STATION) return;
            _dualshock.SetActive(!vitaConnected);
            _vita.SetActive(vitaConnected);
	    }
    }
}
