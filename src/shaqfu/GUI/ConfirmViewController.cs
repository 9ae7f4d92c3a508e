/*
 * Shows a two-button confirmation popup and reports the choice once through a callback. After the
 * hide animation finishes, the view is hidden and then the callback receives true for confirm or
 * false for discard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.shaqfu.GUI;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.shaqfu.GUI {

	public class ConfirmViewController : BaseViewController {
		
		public Text CaptionLabel;
		public Text TextLabel;

		private Action<bool> _callback;

		/// <summary>
		/// With a null callback the popup is not shown at all.
		/// </summary>
		public virtual void Show(string caption, string text, Action<bool> callback) {
			if (callback == null)
				return;

			CaptionLabel.text = caption;
			TextLabel.text = text;
			_callback = callback;

			base.Show();
			OnPopup();
		}
		
		public void Update() {
			if (!IsOnTop)
				return;
			
			if (Input.GetKeyDown(KeyCode.Escape) || (InputManager.Instance.IsInputFromGamepad && InputManager.Instance.GetGamepadButtonDown("B Button")))
				OnDiscard();
			
			if (InputManager.Instance.IsInputFromGamepad && InputManager.Instance.GetGamepadButtonDown("A Button"))
				OnConfirm();
		}

		/// <summary>
		/// _Hide clears _callback right away, so extra presses during the hide animation do
		/// nothing.
		/// </summary>
		public virtual void OnConfirm() {
			if (_callback != null) {
				StartCoroutine(_Hide(true));
			}
		}

		public virtual void OnDiscard() {
			if (_callback != null) {
				StartCoroutine(_Hide(false));
			}
		}
		
		private IEnumerator _Hide(bool result) {
			OnClick((result ? 1 : 2));

			var callback = _callback;
			_callback = null;

			GetComponent<Animator>().SetBool("Show", false);

			// Yields at least one frame before reading the animator state, so the change to Show
			// is applied first.
			do {
				yield return null;
			} while (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

			Hide();

			// The stored copy is used because _callback was already cleared.
			callback(result);
		}
	}
}
