using com.lordazo.shaqfu.GUI;
using UnityEngine;

/// <summary>
/// The prefabs of the console popups, loaded by ShaqUI from Resources/PS4Gui: the message box
/// and the gamepad layout screen.
/// </summary>
public class PS4Gui : MonoBehaviour
{
	public NotifyViewController _messageBox;
	public GamepadViewController _controls;
}
