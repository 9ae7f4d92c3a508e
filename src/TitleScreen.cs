using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.Core;
using UnityEngine;

/// <summary>
/// The title screen that waits for the player to press start. While it is shown, Enter or the
/// gamepad's "Start Button" hides it and brings back the main menu.
/// </summary>
public class TitleScreen : MonoBehaviour
{
	public static TitleScreen Instance { get; private set; }

	bool _isShown;

	void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_isShown = true;
	}

	void Update()
	{
		if (!_isShown)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Return) || InputManager.Instance.GetGamepadButtonDown("Start Button"))
		{
			_isShown = false;
			gameObject.SetActive(false);
			MenuHUDManager menuHud = Game.Instance.CurrentGameMode.HUDManager as MenuHUDManager;
			if (menuHud != null)
			{
				menuHud.ShowMenuViewController();
			}
		}
	}
}
