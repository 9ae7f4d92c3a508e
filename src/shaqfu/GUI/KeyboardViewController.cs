using com.lordazo.DRAROLOR.RIS;
using UnityEngine;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Keyboard layout help, opened from the settings; back returns to them.
    /// </summary>
    public class KeyboardViewController : BaseViewController
    {
        public override void Show()
        {
            base.Show();
            OnClick(0);
        }

        public void Update()
        {
            if (!IsOnTop)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                OnBack();
            }
        }

        public void OnBack()
        {
            OnClick(2);
            // The back event is raised only once the screen has hidden.
            StartCoroutine(_Hide(InvokeBackEvent));
        }
    }
}
