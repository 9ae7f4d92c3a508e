/*
 * Confirmation dialog for choosing one of three difficulty levels. Show fills the switcher with
 * localized labels, keeps the matching descriptions, starts on the middle level and passes its
 * description as the dialog text. OnSetDifficulty swaps in the description for the given index.
 * OnConfirm stores the chosen index in the profile before the base confirm runs.
 */
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.Core;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    public class DifficultyViewController : ConfirmViewController
    {
        public Switcher DifficultySwitcher;
        private string [] _descriptions;

        public void OnSetDifficulty(int value)
        {
            OnClick(0);
            TextLabel.text = _descriptions[value];
        }

        public void Update()
        {
            if (!IsOnTop)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                this.OnDiscard();
            }

            // A confirms only while gamepad input is active.
            if (InputManager.Instance.IsInputFromGamepad && InputManager.Instance.GetGamepadButtonDown("A Button"))
            {
                this.OnConfirm();
            }

            // LB or Shift+Tab steps down and RB or plain Tab steps up. Both are clamped to the
            // range 0 to values.Length-1, which is 0 to 2 after Show.
            if (InputManager.Instance.GetGamepadButtonDown("LB Button") || (Input.GetKeyDown(KeyCode.Tab) && (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))))
            {
                DifficultySwitcher.value = Mathf.Max(DifficultySwitcher.value - 1, 0);
            }

            if (InputManager.Instance.GetGamepadButtonDown("RB Button") || (Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)))
            {
                DifficultySwitcher.value = Mathf.Min(DifficultySwitcher.value + 1, DifficultySwitcher.values.Length - 1);
            }
        }

        public override void OnConfirm()
        {
            // Saved before base.OnConfirm runs, so anything the base triggers already sees the new
            // difficulty.
            ShaqFuGame.Instance.Profile.Difficulty = DifficultySwitcher.value;

            base.OnConfirm();
        }

        public override void Show(string caption, string text, System.Action<bool> callback)
        {
            this.DifficultySwitcher.values = new string[]
            {
                Localization.GetValue("LVL_DIF_E"),
                Localization.GetValue("LVL_DIF_M"),
                Localization.GetValue("LVL_DIF_H"),
            };

            this._descriptions = new string[]
            {
                Localization.GetValue("LVL_DIF_E_DESCR"),
                Localization.GetValue("LVL_DIF_M_DESCR"),
                Localization.GetValue("LVL_DIF_H_DESCR"),
            };

            this.DifficultySwitcher.value = 1;
            // The caller's text argument is replaced with the middle level's description.
            text = this._descriptions[this.DifficultySwitcher.value];

            base.Show(caption, text, callback);
        }
    }
}
