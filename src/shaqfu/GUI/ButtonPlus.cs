using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Button that takes the selection when the pointer enters it, so the mouse and the keyboard or
    /// gamepad highlight the same button.
    /// </summary>
    [RequireComponent(typeof(MultiSelectable))]
    public class ButtonPlus : Button
    {
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (IsInteractable())
            {
                Select();
            }
        }
    }
}
