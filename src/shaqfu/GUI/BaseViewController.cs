using System;
using System.Collections;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.lordazo.shaqfu.GUI {
	/// <summary>
	/// Base of every screen. Show pushes the screen on the screen stack of its HUD manager and
	/// activates it; Hide pops it and deactivates it. Only the screen on top of the stack (and, while
	/// ShaqUI popups are open, only the last of them) reacts to input.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class BaseViewController : MonoBehaviour, IViewController {

		/// <summary>
		/// Sounds played by OnClick, by index: 0 change or select, 1 confirm, 2 back or reject,
		/// 3 item shown, 4 fold.
		/// </summary>
		public string[] ClickSounds = { "UIChange", "UIConfirm", "UIBack", "UIAppear", "UIFold" };

		/// <summary>
		/// Sound played when the screen pops up as a dialog.
		/// </summary>
		public string PopupSound = "UIPopup";

		/// <summary>
		/// Selected by SetupPlatform when the screen is shown.
		/// </summary>
		public GameObject FirstSelected;

		/// <summary>
		/// While true, OnSelect plays no sound; set around selections made by code.
		/// </summary>
		protected bool _dontPlaySelectSound;

		private bool _isOnTop;

		public event EventHandler<EventArgs> BackEvent;
		public event EventHandler<StrEventArg> GameModeChangeEvent;

		/// <summary>
		/// Set by the HUD stack and by ShaqUI; an open ShaqUI popup keeps every other screen from
		/// being on top.
		/// </summary>
		public bool IsOnTop {
			get { return _isOnTop && ShaqUI.CanBeOnTop(this); }
			set { _isOnTop = value; }
		}

		/// <summary>
		/// True while the hide animation of _Hide runs.
		/// </summary>
		public bool IsHiding { get; private set; }

		public Canvas Canvas {
			get { return GetComponentInParent<Canvas>(); }
		}

		private Animator _animator;

		public virtual void Awake() {
			_animator = GetComponent<Animator>();
		}

		/// <summary>
		/// Only an enabled screen follows changes of the input device.
		/// </summary>
		public void OnEnable() {
			InputManager.Instance.OnChangeInputSource += OnChangeInputSource;
		}

		/// <summary>
		/// Coroutines stop with the object, so a hide cut short by deactivation no longer counts
		/// as running.
		/// </summary>
		public virtual void OnDisable() {
			InputManager.Instance.OnChangeInputSource -= OnChangeInputSource;
			IsHiding = false;
		}

		public virtual void Show() {
			TryPushViewController();
			gameObject.SetActive(true);

			if (_animator != null)
				_animator.SetBool("Show", true);

			SetupPlatform(ShaqFuGame.Instance.currentPlatform, InputManager.Instance.currentInputSource);
		}

		public virtual void Hide() {
			var hudManager = GetPreciseHudManager();
			if (hudManager != null && hudManager.TopScreen == this) {
				hudManager.PopViewController(this, false);
				// The screen behind comes back on top, unless it is hidden too, as
				// HideAllViewControllers hides every screen before it clears the stack.
				if (hudManager.TopScreen != null && hudManager.TopScreen.gameObject.activeSelf)
					hudManager.TopScreen.Show();
			}
			IsOnTop = false;
			gameObject.SetActive(false);
		}

		public bool IsVisible() {
			return gameObject.activeInHierarchy && !IsHiding;
		}

		/// <summary>
		/// Leaves the screen the way the back key does.
		/// </summary>
		public virtual void Back() {
			InvokeBackEvent();
		}

		/// <summary>
		/// Selects FirstSelected for keyboard and gamepad navigation when changeSelected is set.
		/// </summary>
		public virtual void SetupPlatform(PLATFORM platform, INPUT_SOURCE inputSource, bool changeSelected = true) {
			if (!changeSelected || FirstSelected == null || EventSystem.current == null)
				return;

			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(FirstSelected);
		}

		/// <summary>
		/// A shown screen follows a change of input device without moving the selection.
		/// </summary>
		protected virtual void OnChangeInputSource(INPUT_SOURCE inputSource) {
			SetupPlatform(ShaqFuGame.Instance.currentPlatform, inputSource, false);
		}

		/// <summary>
		/// The HUD manager of the current game mode; null before any mode with screens is active.
		/// </summary>
		protected virtual UIHudManager GetPreciseHudManager() {
			if (Game.Instance == null || Game.Instance.CurrentGameMode == null)
				return null;
			return Game.Instance.CurrentGameMode.HUDManager as UIHudManager;
		}

		protected void TryPushViewController() {
			var hudManager = GetPreciseHudManager();
			if (hudManager != null)
				hudManager.PushViewController(this);
		}

		/// <summary>
		/// Runs the hide animation, hides the screen, then calls onDone.
		/// </summary>
		protected IEnumerator _Hide(Action onDone) {
			IsHiding = true;

			if (_animator != null)
				_animator.SetBool("Show", false);
			// Waits at least one frame, so the animator has left the shown state, and a screen
			// without animator still hides a frame later.
			do {
				yield return null;
			} while (_animator != null && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

			IsHiding = false;
			Hide();

			if (onDone != null)
				onDone();
		}

		protected void OnClick(int soundIndex) {
			if (soundIndex >= 0 && soundIndex < ClickSounds.Length && !string.IsNullOrEmpty(ClickSounds[soundIndex]))
				AudioManager.Instance.PlaySound(ClickSounds[soundIndex]);
		}

		protected void OnPopup() {
			if (!string.IsNullOrEmpty(PopupSound))
				AudioManager.Instance.PlaySound(PopupSound);
		}

		protected void OnSelect() {
			if (!_dontPlaySelectSound)
				OnClick(0);
		}

		protected void InvokeBackEvent() {
			var handler = BackEvent;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected void InvokeGameModeChangeEvent(StrEventArg eventArg) {
			var handler = GameModeChangeEvent;
			if (handler != null)
				handler(this, eventArg);
		}
	}
}
