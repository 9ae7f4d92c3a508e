using System;
using com.lordazo.DRAROLOR.RIS;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Message popup with one OK answer. The OK button, Enter, Escape or the gamepad's A or B close
    /// it, then its callback runs once.
    /// </summary>
    public class NotifyViewController : BaseViewController
    {
        public Text CaptionLabel;
        public Text TextLabel;
        public GameObject ButtonsContainer;

        private Action _callback;

        public void Show(string caption, string text, Action onOk)
        {
            Setup(caption, text, onOk, true);
            base.Show();
            OnPopup();
        }

        /// <summary>
        /// Shows a copy made by ShaqUI, which keeps it on top itself, so it goes on no HUD stack;
        /// this also works before any game mode is active. Without buttons only the keys close it.
        /// </summary>
        public void HackedShowInPreloader(string caption, string text, Action onOk, bool withButtons)
        {
            Setup(caption, text, onOk, withButtons);
            gameObject.SetActive(true);
            OnPopup();
        }

        private void Setup(string caption, string text, Action onOk, bool withButtons)
        {
            CaptionLabel.text = caption;
            TextLabel.text = text;
            ButtonsContainer.SetActive(withButtons);
            _callback = onOk;
        }

        public void Update()
        {
            if (!IsOnTop)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)
                || InputManager.Instance.GetGamepadButtonDown("A Button") || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                OnOk();
            }
        }

        public void OnOk()
        {
            if (_callback == null)
            {
                return;
            }

            OnClick(1);
            var callback = _callback;
            // Cleared before the hide so a second press meanwhile is ignored.
            _callback = null;
            StartCoroutine(_Hide(callback));
        }
    }
}
