/*
 * Keeps a static stack of popup screens, each cloned from a prefab and parented under the PS4
 * canvas, with only the newest one shown. Prefab references are loaded lazily from Resources
 * before a screen is created. The notification popup pauses play only if it is not already paused,
 * and later resumes only in that case. The title screen is shown directly in menu mode; in session
 * mode a coroutine first unloads the level.
 */
using System;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Core.GUIComponents;
using com.lordazo.shaqfu.GUI;
using com.lordazo.shaqfu.Managers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class ShaqUI
{
	static PS4Gui guiRefs;
	static List<BaseViewController> _screens = new List<BaseViewController>();

	/// <summary>
	/// Pause everything and shows the "2-buttons" popup with caption and message. <paramref name="onOk"/> triggers when first button was pressed or the close-button was pressed.
	/// </summary>
	public static NotifyViewController ShowNotificationPopup(string caption, string text, Action onOk, bool withButtons = true)
	{
		ResolveDependencies();

		// Records whether this call did the pausing, so closing the popup never resumes a game
		// that was paused elsewhere.
		bool paused = false;
		if (Game.Instance.CurrentGameState.CurrentPlayState != PlayStateTypes.PAUSE)
		{
			PS4ShaqUtils.Pause();
			paused = true;
		}

		NotifyViewController screen = (NotifyViewController)ShowScreen(guiRefs._messageBox);
		screen.HackedShowInPreloader(caption, text, () =>
			{
				// onOk runs before the screen is removed, so a callback that throws leaves the
				// popup open and the game paused.
				onOk();
				CloseScreen(screen);
				if (paused)
				{
					PS4ShaqUtils.Resume();
				}
			},
			withButtons);

		return screen;
	}

	public static void ShowGamepadPopup()
	{
		// PS4 overrides HUD with their pop-ups if we are in Session.
		if (Game.Instance != null && Game.Instance.CurrentGameMode != null && Game.Instance.CurrentGameMode.HUDManager != null)
		{
			var t = ((UIHudManager)Game.Instance.CurrentGameMode.HUDManager).TopScreen;
			if (t != null && t.GetType() == typeof(GamepadViewController))
				return;
		}

		// Focus on existing popup and do NOT create a new one.
		var alreadyOpened = _screens.FirstOrDefault(x => x.GetType() == typeof(GamepadViewController));
		if (alreadyOpened != null)
		{
			FocusOnScreen(alreadyOpened);
			return;
		}

		ResolveDependencies();

		GamepadViewController screen = (GamepadViewController)ShowScreen(guiRefs._controls);
		screen.IsOpenedFromSettings = false;
		screen.Show();
	}

	/// <summary>
	/// Destroys the screen. 
	/// </summary>
	public static void CloseScreen(BaseViewController screen)
	{
		_screens.Remove(screen);
		GameObject.Destroy(screen.gameObject);

		// After the removal, the last list entry is the topmost remaining screen, so it is
		// reactivated and marked as on top.
		if (_screens.Count > 0)
		{
			_screens[_screens.Count - 1].IsOnTop = true;
			_screens[_screens.Count - 1].gameObject.SetActive(true);
		}
	}

	static UnityEngine.Object ShowScreen(BaseViewController screenPrefab)
	{
		var screen = GameObject.Instantiate(screenPrefab);
		screen.transform.SetParent(PS4Canvas.Instance.transform, false);

		_screens.Add(screen);
		FocusOnScreen(screen);

		return screen;
	}

	static void FocusOnScreen(BaseViewController screen)
	{
		// Every screen is hidden and unmarked, so only the focused screen stays visible.
		for (var i = 0; i < _screens.Count; i++)
		{
			_screens[i].IsOnTop = false;
			_screens[i].gameObject.SetActive(false);
		}

		screen.gameObject.SetActive(true);
		screen.IsOnTop = true;
		screen.transform.SetAsLastSibling();

		// Sorting by sibling index keeps the list in draw order, with the focused screen last. For
		// example, focusing A in [A,B,C] moves A to the last sibling, giving [B,C,A].
		_screens = _screens.OrderBy(x => x.transform.GetSiblingIndex()).ToList();
	}

	public static bool IsAnyOpenedScreens { get { return _screens.Count > 0; } }
	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, this is true when the screen is last in the list
	/// or when no screen is open.
	/// </summary>
	public static bool CanBeOnTop(BaseViewController screen) { return _screens.Count > 0 && _screens[_screens.Count-1] == screen || !IsAnyOpenedScreens; }



	static void ResolveDependencies()
	{
		if (guiRefs == null)
			guiRefs = Resources.Load<PS4Gui>("PS4Gui");
	}

	public static void ShowTitileScreen()
	{
		if (TitleScreen.Instance == null)
			return;

		if (Game.Instance.CurrentGameMode.Name == "SessionGameMode")
		{
			CoroutineHolder.Instance.StartCoroutine(ReturnToMenu());
		}
		else if (Game.Instance.CurrentGameMode.Name == "MenuGameMode")
		{
			((UIHudManager)Game.Instance.CurrentGameMode.HUDManager).HideAllViewControllers();
			TitleScreen.Instance.gameObject.SetActive(true);
			TitleScreen.Instance.Show();
		}
	}

	static IEnumerator ReturnToMenu()
	{
		// HellCity is unloaded by a coroutine that is awaited; any other level is unloaded
		// synchronously before menu mode starts.
		if (LevelManager.Instance.CurrentLevelLoaded != "HellCity")
		{
			LevelManager.Instance.UnloadSyncroXbox();
		}
		else
		{
			yield return CoroutineHolder.Instance.StartCoroutine(LevelManager.Instance.UnloadLevel());
		}

		Game.Instance.ActivateGameMode("MenuGameMode");

		TitleScreen.Instance.gameObject.SetActive(true);
		TitleScreen.Instance.Show();
	}
}
