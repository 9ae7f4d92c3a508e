/*
 * Runs the settings screen. Show copies the stored game settings into the sliders and switchers.
 * Each control callback then sends its new value to the settings through OnParamChange. OnChange
 * pushes the chosen quality, texture limit, vsync and resolution into Unity, calls ApplyChanges
 * and hides the screen. OnBack and the Escape/B key call CancelChanges instead. OnDefault, after a
 * confirmation dialog, resets the parameters to defaults, refills the controls and then applies
 * them. _dontPlayClick keeps callbacks silent while Show fills the controls, and _apply, set by
 * OnChangeAHint, decides whether gamepad A may apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.com.lordazo.DRAROLOR.RIS;
using Assets.Scripts.com.lordazo.DRAROLOR.Utils;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Screen = UnityEngine.Screen;

namespace com.lordazo.shaqfu.GUI {
  
	public class SettingsViewController : BaseViewController {
		
		public Slider MusicSlider;
		public Slider SoundSlider;
		public Slider AmbientSlider;
		public Slider VoiceSlider;
		public Switcher ResolutionSwitcher;
		public Switcher WindowedSwitcher;
		public Switcher QualitySwitcher;
		public Switcher TexturesSwitcher;
		public Switcher VSyncSwitcher;
		public Switcher ShadowsSwitcher;
		public Switcher VibrationSwitcher;
		public Switcher SubtitlesSwitcher;
		public LocalizedText AHint;
		public Text BuildVersion;
		
		/// <summary>
		/// Raised for the whole of Show, so callbacks fired while the controls are filled play no
		/// click.
		/// </summary>
		bool _dontPlayClick;
		/// <summary>
		/// Gamepad A applies settings only while this is true, and OnChangeAHint sets it only for
		/// value 0.
		/// </summary>
		bool _apply = false;

		public event EventHandler<EventArgs> GamepadEvent;
		public event EventHandler<EventArgs> KeyboardEvent;

		/// <summary>
		/// Rebuilds the list of 16:9 modes and selects the one equal to the current screen size. If
		/// none matches, the last entry stays selected. If the list is empty, the index becomes -1,
		/// and OnChange then skips the resolution step.
		/// </summary>
		protected void UpdateResolutionUI() {
			ResolutionSwitcher.values = GetResolutions();
			ResolutionSwitcher.value = ResolutionSwitcher.values.Length - 1;
			for(var i = 0; i < ResolutionSwitcher.values.Length; i++) {
				// The loop does not break, so when the same size is listed more than once, the
				// last match wins.
				if(string.Format("{0}x{1}", Screen.width, Screen.height).Equals(ResolutionSwitcher.values[i])) {
					ResolutionSwitcher.value = i;
				}
			}

			// Index 0 means fullscreen and 1 means windowed, the same mapping OnChange reads back.
			WindowedSwitcher.value = Screen.fullScreen ? 0 : 1;
		}
		
		public override void Show() {
			_dontPlayClick = true;

			// Cleared on every opening, so gamepad A cannot apply until OnChangeAHint reports
			// value 0.
			_apply = false;

			BuildVersion.text = "_build: " + new CurrentBundleVersion().version;
			if (ShaqSteamManager.Instance.WasInitialized)
				BuildVersion.text += "(steamUser: " + ShaqSteamManager.Instance.SteamUserWrapper.GetPersonaName() +  ")";

			base.Show();

			MusicSlider.value = Game.Instance.CurrentGameSettings.GetParamValue<float>("musicVolume");
			SoundSlider.value = Game.Instance.CurrentGameSettings.GetParamValue<float>("soundVolume");
			VoiceSlider.value = Game.Instance.CurrentGameSettings.GetParamValue<float>("voiceVolume");

			UpdateResolutionUI();

			QualitySwitcher.SetManualValue(Game.Instance.CurrentGameSettings.GetParamValue<int>("qualityPresetCorrect"));
			QualitySwitcher.SetValuesManual(new[] {
				Localization.Substitute("{OPT_QUALITY_LOW}"),
				Localization.Substitute("{OPT_QUALITY_MEDIUM}"),
				Localization.Substitute("{OPT_QUALITY_HIGH}")
			});

			VibrationSwitcher.value = Game.Instance.CurrentGameSettings.GetParamValue<int>("vibration");
			SubtitlesSwitcher.value = Game.Instance.CurrentGameSettings.GetParamValue<int>("subtitles");

			VibrationSwitcher.values = WindowedSwitcher.values = SubtitlesSwitcher.values = new[] {
				Localization.Substitute("{OPT_OFF}"),
				Localization.Substitute("{OPT_ON}")
			};

			VSyncSwitcher.values = new[] {
				Localization.Substitute("{OPT_VSYNC_0}"),
				Localization.Substitute("{OPT_VSYNC_1}"),
				Localization.Substitute("{OPT_VSYNC_2}")
			};
			// Read from Unity's current vSyncCount rather than from the stored "vsync" parameter.
			VSyncSwitcher.value = QualitySettings.vSyncCount;

			// The switcher runs opposite to the stored limit: limit 0 (full size) gives index 3
			// (FULL), and limit 3 gives index 0 (EIGHTH). A stored 1 shows as index 2 (HALF).
			TexturesSwitcher.SetManualValue(3 - Game.Instance.CurrentGameSettings.GetParamValue<int>("textureLimitCorrect"));
			TexturesSwitcher.SetValuesManual(new[] {
				Localization.Substitute("{OPT_TEXTURES_EIGHTH}"),
				Localization.Substitute("{OPT_TEXTURES_QUARTER}"),
				Localization.Substitute("{OPT_TEXTURES_HALF}"),
				Localization.Substitute("{OPT_TEXTURES_FULL}"),
			});

			_dontPlayClick = false;

			// Plays a single click for the whole refill, after the flag is lowered.
			OnClick(0);
		}

		/// <summary>
		/// Keeps only modes whose width/height ratio lies strictly between 1.77 and 1.78. For
		/// example, 1920x1080 (1.7778) and 1366x768 (1.7786) are kept, while 1280x1024 (1.25) is
		/// dropped. Modes that differ only in refresh rate give identical strings, and all of them
		/// are kept.
		/// </summary>
		public string[] GetResolutions() {
			var result = new List<string>();

			foreach(var res in Screen.resolutions) {
				var ratio = (float)res.width / res.height;
				if(ratio > 1.77f && ratio < 1.78f) {
					result.Add(string.Format("{0}x{1}", res.width, res.height));
				}
			}
			
			return result.ToArray();
		}

		public void Update() {
			// Only the view on top of the HUD stack reacts to keys.
			if(!IsOnTop) {
				return;
			}

			// синхронизация значения "отката настроек"
			if(Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button")) {
				// Escape or B drops the pending changes, and OnBack below closes the screen; the
				// changes are kept only through OnChange.
				Game.Instance.CurrentGameSettings.CancelChanges();
			}


			// возврат в предыдущее окно 
			if(Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button")) {
				OnBack();
			}
			
			// переназначить кнопки для газепада
			if (InputManager.Instance.IsInputFromGamepad)
			{
				// Gamepad A applies and X restores defaults, and only off consoles.
				if (!Application.isConsolePlatform && InputManager.Instance.GetGamepadButtonDown("A Button") && _apply)
				{
					OnChange();
				}

				if (!Application.isConsolePlatform && InputManager.Instance.GetGamepadButtonDown("X Button"))
				{
					OnDefault();
				}
			}
		}
		
		void OnMusicSettingsChange(object sender, SettingsEventArgs settingsParamArgs) {
			// Parsed with the invariant culture, matching the way OnSet* writes the value, so the
			// decimal point survives locales that use a comma.
			MusicSlider.value = float.Parse(settingsParamArgs.SettingsParam.value, CultureInfo.InvariantCulture);
		}
		
		void OnSoundSettingsChange(object sender, SettingsEventArgs settingsParamArgs) {
			SoundSlider.value = float.Parse(settingsParamArgs.SettingsParam.value, CultureInfo.InvariantCulture);
		}

		void OnVoiceSettingsChange(object sender, SettingsEventArgs settingsParamArgs) {
			VoiceSlider.value = float.Parse(settingsParamArgs.SettingsParam.value, CultureInfo.InvariantCulture);
		}

		bool IsDragging(GameObject gameObject) {
			// Pointer id -1 is the left mouse button, so a slider being dragged with the mouse
			// does not click on every step.
			return gameObject == ((StandaloneInputModulePlus)EventSystem.current.currentInputModule).GetPointerData(-1).pointerDrag;
		}
		
		public void OnSetMusic(float value) {
			if(!_dontPlayClick && !IsDragging(MusicSlider.gameObject)) {
				OnClick(0);
			}
			
			// The trailing false is passed to every parameter change here. The value is then kept
			// by ApplyChanges in OnChange or dropped by CancelChanges in OnBack.
			Game.Instance.CurrentGameSettings.OnParamChange("musicVolume", value.ToString(CultureInfo.InvariantCulture), false);
		}
		
		public void OnSetSound(float value) {
			if(!_dontPlayClick && !IsDragging(SoundSlider.gameObject)) {
				OnClick(0);
			}
			
			Game.Instance.CurrentGameSettings.OnParamChange("soundVolume", value.ToString(CultureInfo.InvariantCulture), false);
		}

		public void OnSetVoice(float value)
		{
			if (!_dontPlayClick && !IsDragging(VoiceSlider.gameObject))
			{
				OnClick(0);
			}

			Game.Instance.CurrentGameSettings.OnParamChange("voiceVolume", value.ToString(CultureInfo.InvariantCulture), false);
		}
		
		/// <summary>
		/// Resolution and windowed mode store nothing here, because OnChange reads both switchers
		/// directly.
		/// </summary>
		public void OnSetResolution(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
		}
		
		public void OnSetWindowed(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
		}

		public void OnSetQuality(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
			
			Game.Instance.CurrentGameSettings.OnParamChange("qualityPresetCorrect", value.ToString(), false);
		}
		
		public void OnSetTextures(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
			
			// Reverses the index back into a limit, the inverse of Show: index 2 gives limit 1.
			var texturesValue = 3 - value;
			Game.Instance.CurrentGameSettings.OnParamChange("textureLimitCorrect", texturesValue.ToString(), false);
		}
		
		public void OnSetVSync(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
			
			Game.Instance.CurrentGameSettings.OnParamChange("vsync", value.ToString(), false);
		}
		
		public void OnSetVibration(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
			
			Game.Instance.CurrentGameSettings.OnParamChange("vibration", value.ToString(), false);
		}
		
		public void OnSetSubtitles(int value) {
			if(!_dontPlayClick) {
				OnClick(0);
			}
			
			Game.Instance.CurrentGameSettings.OnParamChange("subtitles", value.ToString(), false);
		}

		/// <summary>
		/// Applies the switchers to Unity first, starts any resolution change, commits the settings
		/// and only then hides the view before raising the back event.
		/// </summary>
		public void OnChange() {
			OnClick(1);
			
			QualitySettings.SetQualityLevel(QualitySwitcher.value);
			// Uses the same 3 - index reversal as Show, so index 3 gives limit 0.
			QualitySettings.masterTextureLimit = 3 - TexturesSwitcher.value;
			QualitySettings.vSyncCount = VSyncSwitcher.value;
			
			if(ResolutionSwitcher.values != null && ResolutionSwitcher.values.Length > 0) {
				// Entries have the form "WxH": "1920x1080" splits into width 1920 and height 1080.
				var values = ResolutionSwitcher.values[ResolutionSwitcher.value].Split('x');
				var width = int.Parse(values[0]);
				var height = int.Parse(values[1]);
				var fullscreen = WindowedSwitcher.value == 0;

				// Started on the game instance, not on this view, which _Hide is about to close.
				ShaqFuGame.Instance.StartCoroutine(WaitForScreenChange(width, height, fullscreen));
			}

			Game.Instance.CurrentGameSettings.ApplyChanges(true);

			StartCoroutine(_Hide(() => {
				// резервируем значения и закрываем окно
				InvokeBackEvent();
			}));
		}

		public void OnDefault() {
			OnClick(0);

			// Declining the dialog leaves everything unchanged.
			var view = ((UIHudManager)Game.Instance.CurrentGameMode.HUDManager).GetViewController<ConfirmViewController>();
			view.Show(Localization.GetValue("APPLY_DEFAULT_CAPTION"), Localization.GetValue("APPLY_DEFAULT_TEXT"), result => {
				if (!result)
					return;

				Game.Instance.CurrentGameSettings.OnParamDefault("musicVolume", false);
				Game.Instance.CurrentGameSettings.OnParamDefault("soundVolume", false);
				Game.Instance.CurrentGameSettings.OnParamDefault("voiceVolume", false);

				Game.Instance.CurrentGameSettings.OnParamDefault("qualityPresetCorrect", false);
				Game.Instance.CurrentGameSettings.OnParamDefault("textureLimitCorrect", false);
				Game.Instance.CurrentGameSettings.OnParamDefault("vsync", false);

				Game.Instance.CurrentGameSettings.OnParamDefault("vibration", false);
				Game.Instance.CurrentGameSettings.OnParamDefault("subtitles", false);

				// The defaults are committed before Unity is updated, so the values read below are
				// the defaults.
				Game.Instance.CurrentGameSettings.ApplyChanges();

				QualitySettings.SetQualityLevel(Game.Instance.CurrentGameSettings.GetParamValue<int>("qualityPresetCorrect"));
				// The stored value is already a limit, so no 3 - reversal is needed here.
				QualitySettings.masterTextureLimit = Game.Instance.CurrentGameSettings.GetParamValue<int>("textureLimitCorrect");
				QualitySettings.vSyncCount = Game.Instance.CurrentGameSettings.GetParamValue<int>("vsync");

				// обновить окно
				Show();

				OnChange();
			});
		}

		/// <summary>
		/// Plays click 2, and the pending changes are cancelled only once the hide finishes.
		/// </summary>
		public void OnBack() {
			OnClick(2);

			StartCoroutine(_Hide(() => {
				// откатываем значения и закрываем окно
				Game.Instance.CurrentGameSettings.CancelChanges();

				InvokeBackEvent();
			}));
		}

		public void OnGamepadControls() {
			OnClick(1);

			// Pending changes are committed before leaving for the controls screen.
			Game.Instance.CurrentGameSettings.ApplyChanges();

			// закрываем окно
			StartCoroutine(_Hide(InvokeGamepadEvent));
		}
		
		public void OnKeyboardControls() {
			OnClick(1);

			Game.Instance.CurrentGameSettings.ApplyChanges();

			// закрываем окно
			StartCoroutine(_Hide(InvokeKeyboardEvent));
		}

		public void OnChangeAHint(int value) {
			// Value 0 enables the A shortcut and shows the "{OPT_CHANGE_PC}" hint. Value 1
			// disables it and shows "{MENU_SELECT}". Any other value disables it and keeps the
			// "{OPT_CHANGE_PC}" hint.
			_apply = value == 0 ? true : false;
			AHint.Key = value == 1 ? "{MENU_SELECT}" : "{OPT_CHANGE_PC}";
			AHint.SetText();
		}

		protected virtual void InvokeGamepadEvent() {
			// Copied to a local so that the null check and the call see the same delegate.
			var handler = GamepadEvent;
			if(handler != null) {
				handler(this, new EventArgs());
			}
		}
		
		protected virtual void InvokeKeyboardEvent() {
			var handler = KeyboardEvent;
			if(handler != null) {
				handler(this, new EventArgs());
			}
		}

		IEnumerator WaitForScreenChange(int width, int height, bool fullscreen) {
			Screen.SetResolution(width, height, fullscreen);
			
			// If the mode flag did not take, it is set again and one extra frame is waited.
			if(Screen.fullScreen != fullscreen) {
				Screen.fullScreen = fullscreen;
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForEndOfFrame();

			// Reads the resulting screen state back into the switchers one frame after the change.
			UpdateResolutionUI();
		}
	}
}
