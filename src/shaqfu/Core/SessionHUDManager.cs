/*
 * Drives the in-session HUD. It finds the view controllers under the object tagged "GUISystem",
 * registers them with the base manager, and switches between gameplay, pause, settings, win, lose,
 * movie, dialogue and cutscene screens. Game code pushes values in through the Update…Bar, context
 * action, dance, hint and alert methods, and Update then animates the health sliders, counts down
 * the alert and points timers, drives the zone arrow, shows one queued hint and polls for pause
 * input. Init must run before Reset or Update, because it locates the controllers and builds the
 * slider proxies they use. Pause stores the current play state in a single field and Resume
 * restores it, so a second Pause before Resume overwrites the saved state.
 */
namespace com.lordazo.shaqfu.Core
{
	using com.lordazo.shaqfu.CES.Components;
	using com.lordazo.shaqfu.GUI;
	using com.lordazo.shaqfu.GUI.Events;
	using com.lordazo.shaqfu.GUI.Wrappers;
	using com.lordazo.shaqfu.Managers;
	using com.lordazo.shaqfu.Model;
	using com.lordazo.DRAROLOR.Core;
	using com.lordazo.DRAROLOR.RIS;

	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Most labels and bars are shown or hidden through their parent game object, while their text
	/// or fill lives on the child, so visibility checks throughout look at transform.parent.
	/// </summary>
	public class SessionHUDManager : UIHudManager, IUpdateable
	{
		public const int TOTAL_ENERGY_AMOUNT = 10;

		private SessionViewController sessionViewController;
		private PauseViewController  pauseViewController;
		private LoadingViewController loadingViewController;
		private WinViewController    winViewController;
		private LoseViewController   loseViewController;
		private MovieViewController  movieViewController;
		private DialogueViewController dialogueViewController;
		private CutsceneViewController cutsceneViewController;
		private SettingsViewController settingsViewController;
		private KeyboardViewController keyboardViewController;
		private GamepadViewController gamepadViewController;
		private ConfirmViewController confirmViewController;
		private NotifyViewController notifyViewController;

		/// <summary>
		/// Counts down while the player is outside an active zone; the arrow is visible only while
		/// it is negative.
		/// </summary>
		private float arrowTimer      = 0f;

		/// <summary>
		/// Each bar has a front slider and a mid slider over two images; the update methods always
		/// set both to the same target, with a different second SetValue argument for each.
		/// </summary>
		private SliderProxy healthSlider;
		private SliderProxy healthMidSlider;

		private SliderProxy enemyHealthSlider;
		private SliderProxy enemyhealthMidSlider;

		private SliderProxy bossHealthSlider;
		private SliderProxy bossHealthMidSlider;

		/// <summary>
		/// These three arrow timings are reloaded from config on every Reset.
		/// </summary>
		private float _arrowAfterZoneDelay;
		private float _arrowActiveTime;
		private float _arrowInactiveTime;

		private float _energyFlashTime;
		/// <summary>
		/// Hint countdown: a queued hint is taken only once this reaches zero or below, and each
		/// shown hint resets it to _hintMinTime.
		/// </summary>
		private float _hintTime;

		/// <summary>
		/// Both start at -1, so the first ShowKickCount or ShowPoints call always counts as a
		/// change and writes its label, even for 0.
		/// </summary>
		private int _kickCount = -1;
		private int _pointsValue = -1;

		/// <summary>
		/// Used only until Reset replaces it with the "hintMinTime" config value.
		/// </summary>
		private float _hintMinTime = 2f;
		private Queue<string> _hintQueue = new Queue<string>();
		/// <summary>
		/// Kept so SetHintText can render the same hint again when the input source changes.
		/// </summary>
		private string _currentHint = string.Empty;

		public event EventHandler<EventArgs> ResumeEvent;

		/// <summary>
		/// Play state captured by Pause and restored by Resume.
		/// </summary>
		private PlayStateTypes wasPlayState;

		/// <summary>
		/// Guards ShowPauseView and HidePauseView against running twice. ShowMovieHUD also sets it,
		/// which makes TryPause refuse and lets the movie's resume path through HidePauseView's
		/// guard.
		/// </summary>
		public bool IsPauseViewScreen { get; protected set; }

		/// <summary>
		/// While above zero, ShowAlert(float) only plays its sound; Update counts it down and hides
		/// the alert when it reaches zero.
		/// </summary>
		public float AlertTime { get; protected set; }

		/// <summary>
		/// While above zero, ShowKickCount does nothing, so the points award shown by
		/// ShowIncreasePointsXP is not overwritten.
		/// </summary>
		public float PointsTime { get; protected set; }

		public SpecialMoveUIProxy SpecialMoveUiProxy { get; private set; }

		/// <summary>
		/// Entity id of the enemy whose bar is shown; a different id makes UpdateEnemyHealthBar
		/// snap the sliders instead of animating.
		/// </summary>
		public int EnemyHpIndex { get; set; }
		/// <summary>
		/// Update pushes this and the two indices below to the HUD animator as floats every frame
		/// while the session view is active; UpdateEnergyBar also ignores calls while this exceeds
		/// 1.
		/// </summary>
		public float AvatarIndex { get; set; }
		public float IconAlertIndex { get; set; }
		public float BossIndex { get; set; }

		public Animator GetHudAnimator()
		{
			return sessionViewController.HudAnimator;
		}

		public SessionHUDManager(GameMode pGameMode)
		: base(pGameMode)
		{

		}

		/// <summary>
		/// base.Init runs first, and FindViewControllers must come before any line below, since
		/// they all read sessionViewController.
		/// </summary>
		public override void Init()
		{
			base.Init();

			this.FindViewControllers();

			Game.Instance.CurrentGameSettings.AddParamDelegate("subtitles", this.OnSubtitlesSettingsChange, false);

			healthSlider = new SliderProxy(sessionViewController.HealthBar, 5f);
			healthMidSlider = new SliderProxy(sessionViewController.HealthBarMid, 7f);

			enemyHealthSlider = new SliderProxy(sessionViewController.EnemyHealthBar, 5f);
			enemyhealthMidSlider = new SliderProxy(sessionViewController.EnemyHealthBarMid, 9f);

			bossHealthSlider = new SliderProxy(sessionViewController.BossHealthBar, 5f);
			bossHealthMidSlider = new SliderProxy(sessionViewController.BossHealthBarMid, 8f);

			this.SpecialMoveUiProxy = new SpecialMoveUIProxy(sessionViewController.specialMoveGameObject);
			this.SpecialMoveUiProxy.contextBorder = ShaqFuGame.Instance.GetConfigFloat("contextBorder");
		}

		/// <summary>
		/// Returns the HUD to its starting state for a new attempt: low-HP flags off, dialogue
		/// cleared, hint queue emptied, config timings reloaded and the kill-event, hint and
		/// cutscene-hint panels hidden directly.
		/// </summary>
		public void Reset()
		{
			this.GetHudAnimator().SetBool("LowHP", false);
			this.GetHudAnimator().SetBool("VeryLowHP", false);

			// This only enqueues the remove sentinel, and the queue is cleared a few lines below,
			// so the panels at the end of this method are hidden directly as well.
			this.ShowHint("{REMOVE_HINT}");
			this.ShowDialogue("{REMOVE_HINT}");

			this.SpecialMoveUiProxy.Clear();

			this._hintQueue.Clear();
			this._currentHint = string.Empty;
			this._hintMinTime = ShaqFuGame.Instance.GetConfigFloat("hintMinTime");

			this._arrowAfterZoneDelay = ShaqFuGame.Instance.GetConfigFloat("arrowAfterZoneDelay");
			this._arrowActiveTime     = ShaqFuGame.Instance.GetConfigFloat("arrowActiveTime");
			this._arrowInactiveTime   = ShaqFuGame.Instance.GetConfigFloat("arrowInactiveTime");

			this.sessionViewController.KillEventText[0].transform.parent.gameObject.SetActive(false);

			this.sessionViewController.hintTexts[0].transform.parent.gameObject.SetActive(false);
			this.cutsceneViewController.hintText.transform.parent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Only swaps views and does not change the play state; TryPause calls Pause before this.
		/// </summary>
		public void ShowPauseView()
		{
			if (IsPauseViewScreen) {
				return;
			}
			IsPauseViewScreen = true;

			this.sessionViewController.Hide();
			this.settingsViewController.Hide();
			this.pauseViewController.Show();
		}

		/// <summary>
		/// Leaves IsPauseViewScreen set, so the game stays in the pause flow; keyboard and gamepad
		/// back events also come here.
		/// </summary>
		public void ShowSettingsView()
		{
			this.pauseViewController.Hide();
			this.settingsViewController.Show();
		}

		/// <summary>
		/// Besides pause it hides the movie and dialogue views, because the movie's ResumeEvent is
		/// wired to the same handler that calls this. The play state is restored afterwards by
		/// InvokeResumeEvent, not here.
		/// </summary>
		public void HidePauseView()
		{
			if (!IsPauseViewScreen) {
				return;
			}
			IsPauseViewScreen = false;

			this.pauseViewController.Hide();
			this.movieViewController.Hide();
			this.dialogueViewController.Hide();

			this.sessionViewController.Show();

			// unpause BG music here
			AudioManager.Instance.SetMainTheme(AudioManager.Instance.CurrentMainTheme);
		}

		public void LoseLevel()
		{
			this.HideAllViewControllers();

			this.loseViewController.Show();
		}

		/// <summary>
		/// BindData runs before Show so the view opens with the stats already filled in.
		/// </summary>
		public void WinLevel(BattleStatsComponent statsComponent, bool noFadeOut = false)
		{
			this.HideAllViewControllers();

			this.winViewController.BindData(statsComponent);
			this.winViewController.Show();
		}

		/// <summary>
		/// Ignored while AvatarIndex is above 1. MaxEnergy and the truncated AvatarIndex (0.5
		/// becomes 0) are written every call, but CurrentEnergy and Invalidate only happen when the
		/// value moved by more than 0.01, so 4.995 to 5.0 is skipped.
		/// </summary>
		public void UpdateEnergyBar(float currentEnergy, float maxEnergy, int countEnergy)
		{
			if (this.AvatarIndex > 1f) {
				return;
			}

			EnergyBar energyBar = this.sessionViewController.EnergyBar;
			energyBar.MaxEnergy = maxEnergy;
			energyBar.AvatarIndex = (int)this.AvatarIndex;
			if (Math.Abs(energyBar.CurrentEnergy - currentEnergy) > 0.01f) {
				energyBar.CurrentEnergy = currentEnergy;

				energyBar.Invalidate();
			}
		}

		/// <summary>
		/// Works on the fraction currentHealth / maxHealth and ignores changes under 0.001. For
		/// example, going from a target of 1.0 to 75/100 = 0.75 fires "Shaq_hit"; the trigger is
		/// picked before SetValue because it compares against the old targetValue.
		/// </summary>
		public void UpdateHealthBar(float currentHealth, float maxHealth)
		{
			float newPercent = currentHealth / maxHealth;
			if (Math.Abs(newPercent - this.healthSlider.targetValue) < 0.001) {
				return;
			}

			this.SetHpTriggers(this.healthSlider.targetValue, newPercent, "Shaq_hit", "Shaq_heal");

			healthSlider.SetValue(newPercent, 0f);

			healthMidSlider.SetValue(newPercent, 0.9f);
		}
		/// <summary>
		/// Called with no arguments (as Deactivate does), both sliders snap to 100 and the panel is
		/// hidden. The boss name is only written when maxHealth is positive, and BossIndex is
		/// updated only when the percentage actually changed.
		/// </summary>
		public void UpdateBossHealthBar(float currentHealth = 0f, float maxHealth = 0f, string name = null)
		{
			if (currentHealth <= 0f && maxHealth <= 0f) {
				this.bossHealthSlider.SetValueInstant(100f);
				this.bossHealthMidSlider.SetValueInstant(100f);
			}
			if (maxHealth > 0f) {
				this.sessionViewController.BossName.text = Localization.Substitute(name, PLATFORM.PC);
			}

			Image bossBar = this.sessionViewController.BossHealthBar;
			// The XOR is true only when the panel's state differs from maxHealth > 0, so SetActive
			// is called only on a change.
			if (bossBar.transform.parent.gameObject.activeSelf ^ maxHealth > 0f) {
				bossBar.transform.parent.gameObject.SetActive(maxHealth > 0f);
			}
			float newPercent = currentHealth / maxHealth;
			if (Math.Abs(newPercent - this.bossHealthSlider.targetValue) < 0.001) {
				return;
			}

			this.SetHpTriggers(this.bossHealthSlider.targetValue, newPercent, "Boss_hit");

			bossHealthSlider.SetValue(newPercent, 0f);

			bossHealthMidSlider.SetValue(newPercent, 0.5f);

			this.BossIndex = maxHealth > 0f ? 1f : 0f;
		}

		/// <summary>
		/// The enemy panel is visible only while maxHealth is positive.
		/// </summary>
		public void UpdateEnemyHealthBar(int entityId, float currentHealth = 0f, float maxHealth = 0f)
		{
			Image enemyBar = this.sessionViewController.EnemyHealthBar;
			if (enemyBar.transform.parent.gameObject.activeSelf ^ maxHealth > 0f) {
				enemyBar.transform.parent.gameObject.SetActive(maxHealth > 0f);
			}
			float newPercent = currentHealth / maxHealth;

			// A new target snaps both sliders to its current value, so switching enemies does not
			// animate the bar from the previous enemy's health.
			if (this.EnemyHpIndex != entityId) {
				this.EnemyHpIndex = entityId;

				this.enemyHealthSlider.SetValueInstant(newPercent);
				this.enemyhealthMidSlider.SetValueInstant(newPercent);
			}


			if (Math.Abs(newPercent - this.enemyHealthSlider.targetValue) < 0.001) {
				return;
			}

			this.SetHpTriggers(this.enemyHealthSlider.targetValue, newPercent, "Enemy_hit");

			this.enemyHealthSlider.SetValue(newPercent, 0f);

			this.enemyhealthMidSlider.SetValue(newPercent, 0.2f);
		}
		/// <summary>
		/// Splits 0–100 across two images: 0–50 fills ShaqDash1 and 50–100 fills ShaqDash2. For 75,
		/// the bottom is 50/50 = 1, the top is 25/50 = 0.5 and "Charge" becomes 0.75.
		/// </summary>
		public void UpdateDashBar(int percent)
		{
			float progressButtom = Mathf.Clamp((float)percent, 0f, 50f) / 50f;
			float progressTop = Mathf.Clamp((float)(percent - 50), 0f, 50f) / 50f;

			if (this.sessionViewController.ShaqDash1.fillAmount != progressButtom) {
				this.sessionViewController.ShaqDash1.fillAmount = progressButtom;
			}
			if (this.sessionViewController.ShaqDash2.fillAmount != progressTop) {
				this.sessionViewController.ShaqDash2.fillAmount = progressTop;
			}

			this.sessionViewController.HudAnimator.SetFloat("Charge", percent / 100f);
		}

		/// <summary>
		/// A drop fires the damage trigger, a rise fires the heal trigger only when one is given,
		/// and an equal value fires nothing.
		/// </summary>
		protected void SetHpTriggers(float percent, float newPercent, string triggerDamage, string triggerHeal = null)
		{
			if (newPercent < percent) {
				this.sessionViewController.HudAnimator.SetTrigger(triggerDamage);
			}
			else if (newPercent > percent) {
				if (!string.IsNullOrEmpty(triggerHeal)) {
					this.sessionViewController.HudAnimator.SetTrigger(triggerHeal);
				}
			}
		}

		public void UpdateDieselEnergyBar(float currentValue, float maxValue)
		{
			Image generatorBar = this.sessionViewController.DieselEnergyBar;
			float newPercent = currentValue / maxValue;
			if (generatorBar.fillAmount != newPercent) {
				generatorBar.fillAmount = newPercent;
			}
		}

		/// <summary>
		/// Tints by fill: above half it blends half to full using fill*2-1, so 0.75 gives 0.5; at
		/// or below half it blends empty to half using fill*2, so 0.25 gives 0.5. With maxValue of
		/// 0 or less the fill is left alone and the parent is hidden.
		/// </summary>
		private static void UpdateCommonBar(Image slider, float currentValue, float maxValue, Color fullColor, Color halfColor, Color emptyColor)
		{
			if (maxValue > 0f) {
				slider.fillAmount = currentValue / maxValue;
				if (slider.fillAmount > 0.5f) {
					slider.color = Color.Lerp(halfColor, fullColor, slider.fillAmount * 2f - 1f);
				}
				else {
					slider.color = Color.Lerp(emptyColor, halfColor, slider.fillAmount * 2f);
				}
			}
			if (slider.transform.parent.gameObject.activeSelf ^ maxValue > 0f) {
				slider.transform.parent.gameObject.SetActive(maxValue > 0f);
			}
		}

		/// <summary>
		/// The sound plays on every call, but a running alert is neither restarted nor extended.
		/// </summary>
		public void ShowAlert(float time)
		{
			AudioManager.Instance.PlaySound("NotEnoughEnergy", this.sessionViewController.transform.position);

			if (this.AlertTime > 0f) {
				return;
			}

			this.AlertTime = time;
			this.sessionViewController.AlertText.transform.parent.gameObject.SetActive(true);
		}

		/// <summary>
		/// Activates the alert object whose key matches in both the session and cutscene sets and
		/// deactivates every other one; a key found in neither set hides them all. A null or empty
		/// key leaves everything unchanged.
		/// </summary>
		public void ShowAlert(string key)
		{
			if (string.IsNullOrEmpty(key)) {
				return;
			}

			GameObject go = null;
			foreach (var item in this.sessionViewController.alerts) {
				if (item.Key != key) {
					item.Value.SetActive(false);
				} else {
					go = item.Value;
				}
			}

			if (null != go) {
				go.SetActive(true);
			}

			go = null;

			foreach (var item in this.cutsceneViewController.alerts) {
				if (item.Key != key) {
					item.Value.SetActive(false);
				} else {
					go = item.Value;
				}
			}

			if (null != go) {
				go.SetActive(true);
			}
		}

		/// <summary>
		/// The panel is shown only for positive counts. Splash fires after that toggle, so a panel
		/// that has just appeared also splashes. A value of 0 hides the panel but keeps _kickCount
		/// at the last positive count.
		/// </summary>
		public void ShowKickCount(int value)
		{
			if (this.PointsTime > 0f) {
				return;
			}

			var hitAlerts = this.sessionViewController.HitAlert;
			if (hitAlerts[0].transform.parent.gameObject.activeSelf ^ value > 0) {
				hitAlerts[0].transform.parent.gameObject.SetActive(value > 0);
			}
			if (hitAlerts[0].gameObject.activeInHierarchy && this._kickCount != value) {
				hitAlerts[0].transform.parent.GetComponent<Animator>().SetTrigger("Splash");
			}

			if (value > 0 && this._kickCount != value) {
				this._kickCount = value;

				hitAlerts[0].text = value.ToString();
			}
		}

		/// <summary>
		/// The "00000" format pads to five digits, so 42 shows as "00042".
		/// </summary>
		public void ShowPoints(int value)
		{
			if (this._pointsValue != value) {
				this.sessionViewController.GamePoints.text = value.ToString("00000");
				this._pointsValue = value;
			}
		}

		/// <summary>
		/// Shows the kick count and "+xp" (150 gives "+150"), then sets PointsTime. That blocks
		/// ShowKickCount until Update expires the timer, hides both labels and fires "Gain" on the
		/// points animator.
		/// </summary>
		public void ShowIncreasePointsXP(int kickCount, int xpPoints, float time)
		{
			if (xpPoints <= 0) {
				return;
			}

			var hitAlerts = this.sessionViewController.HitAlert;

			hitAlerts[0].transform.parent.gameObject.SetActive(true);
			hitAlerts[0].text = kickCount.ToString();

			hitAlerts[1].transform.parent.gameObject.SetActive(true);
			hitAlerts[1].text = string.Format("+{0}", xpPoints);

			this.PointsTime = time;

			hitAlerts[0].transform.parent.GetComponent<Animator>().SetTrigger("Hide");
			hitAlerts[1].transform.parent.GetComponent<Animator>().SetTrigger("Hide");

			AudioManager.Instance.PlaySound("UIBonusPoints", this.sessionViewController.transform.position);
		}

		/// <summary>
		/// Each entry maps an entity index to its world position and a show flag. A container is
		/// set to "ContextAttack" only when it is first activated. Positions go from viewport space
		/// (0–1) to a 1920×1080 layout, so viewport (0.5, 0.25) becomes (960, 270).
		/// </summary>
		public void UpdateContextAction(Dictionary<int, KeyValuePair<Vector3, bool>> contextActions, Vector3? contextActionPosition = null)
		{
			foreach (KeyValuePair<int, KeyValuePair<Vector3, bool>> kvp in contextActions) {
				int entityIndex = kvp.Key;
				Vector3 worldPosition = kvp.Value.Key;
				bool show = kvp.Value.Value;

				ContextActionContainer container = this.sessionViewController.GetContextActionContainer(entityIndex);
				if (!container.gameObject.activeSelf) {
					container.gameObject.SetActive(true);
					container.SetAction("ContextAttack");
				}
				container.GetComponent<Animator>().SetBool("Show", show);
				container.EntityIndex = entityIndex;
				container.RectTransform.anchoredPosition = Vector2.Scale(Camera.main.WorldToViewportPoint(worldPosition), new Vector2(1920f, 1080f));

			}

			// Containers whose entity is missing from this frame's dictionary are turned off, so
			// the caller must pass every entity it wants kept each call.
			for (int i = 0; i < this.sessionViewController.contextActionContainers.Count; i++) {
				ContextActionContainer container = this.sessionViewController.contextActionContainers[i];
				if (!contextActions.ContainsKey(container.EntityIndex) && container.gameObject.activeSelf) {
					container.gameObject.SetActive(false);
				}
			}

			// The fast-attack prompt is set up only when its visibility changes; while a position
			// is given it is re-triggered and moved on every call.
			if (this.sessionViewController.contextActionFastAttack.activeSelf ^ contextActionPosition.HasValue) {
				this.sessionViewController.contextActionFastAttack.SetActive(contextActionPosition.HasValue);
				if (contextActionPosition.HasValue) {
					this.sessionViewController.contextActionFastAttack.GetComponent<ContextActionContainer>()
						.SetAction("Attack");
					this.sessionViewController.contextActionFastAttack.GetComponent<Animator>().SetBool("Show", true);
				}
			}

			if (contextActionPosition.HasValue) {
				this.sessionViewController.contextActionFastAttack.GetComponent<Animator>().SetTrigger("on");
				this.sessionViewController.contextActionFastAttack.GetComponent<RectTransform>().anchoredPosition = Vector2.Scale(Camera.main.WorldToViewportPoint(contextActionPosition.Value), new Vector2(1920f, 1080f));
			}
		}

		/// <summary>
		/// Uses the same pattern as UpdateContextAction on the power containers, but Show is always
		/// true and absent entities are hidden.
		/// </summary>
		public void UpdateContextPower(Dictionary<int, Vector3> contextPowers)
		{
			foreach (KeyValuePair<int, Vector3> kvp in contextPowers) {
				int entityIndex = kvp.Key;
				Vector3 worldPosition = kvp.Value;

				ContextActionContainer container = this.sessionViewController.GetContextPowerContainer(entityIndex);
				if (!container.gameObject.activeSelf) {
					container.gameObject.SetActive(true);
					container.SetAction("PowerAttack");
				}
				container.GetComponent<Animator>().SetBool("Show", true);
				container.EntityIndex = entityIndex;
				container.RectTransform.anchoredPosition = Vector2.Scale(Camera.main.WorldToViewportPoint(worldPosition), new Vector2(1920f, 1080f));

			}

			for (int i = 0; i < this.sessionViewController.contextPowerContainers.Count; i++) {
				ContextActionContainer container = this.sessionViewController.contextPowerContainers[i];
				if (!contextPowers.ContainsKey(container.EntityIndex) && container.gameObject.activeSelf) {
					container.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Slot 0 of danceViewControllers is the player and slot 1 the other side; the points label
		/// is reset to 0 at the start of each dance.
		/// </summary>
		public void StartDance(IEnumerable<DanceAction> actions, float normalGap, float perfectGap, float hudSpeed, float visibleTime, bool isPlayer = true)
		{
			DanceViewController danceView = this.sessionViewController.danceViewControllers[isPlayer ? 0 : 1];
			danceView.gameObject.SetActive(true);
			danceView.Init(actions, normalGap, perfectGap, hudSpeed, visibleTime);
			this.SetPoints(0, isPlayer);
		}

		public void EndDance(bool isPlayer = true)
		{
			this.sessionViewController.danceViewControllers[isPlayer ? 0 : 1].Deactivate();
		}

		public void UpdateDance(float time, bool isPlayer = true)
		{
			this.sessionViewController.danceViewControllers[isPlayer ? 0 : 1].UpdateState(time);
		}

		public void HitDanceAction(int result, int leftCount, bool isPlayer = true)
		{
			this.sessionViewController.danceViewControllers[isPlayer ? 0 : 1].HitAction(result, leftCount);
		}

		/// <summary>
		/// The label is the number, a space, then the localized "POINTS_BEEBS_TXT" text.
		/// </summary>
		public void SetPoints(int value, bool isPlayer = true)
		{
			this.sessionViewController.danceViewControllers[isPlayer ? 0 : 1].points.text = value.ToString() + " " + Localization.GetValue("POINTS_BEEBS_TXT");
		}

		public void ShowGameHUD()
		{
			this.HideAllViewControllers();

			this.sessionViewController.Show();
		}

		/// <summary>
		/// Every registered view except the cutscene view is hidden, so an already open cutscene
		/// view is not restarted. Stripes are switched off only when the view is first shown,
		/// unless forceStripes brings them back. Only the alert whose key matches stays on, and a
		/// null key hides them all.
		/// </summary>
		public void ShowCutsceneHUD(bool forceStripes = false, string alertKey = null)
		{
			foreach (var viewController in this.viewControllers) {
				if ((object)viewController != (object)this.cutsceneViewController) {
					viewController.Hide();
				}
			}

			if (!this.cutsceneViewController.gameObject.activeSelf) {
				this.cutsceneViewController.Show();
				this.cutsceneViewController.stripes.SetActive(false);
			}
			if (forceStripes) {
				this.ShowCutsceneStripes(true, false);
			}

			foreach (var alert in this.cutsceneViewController.alerts) {
				alert.Value.SetActive(alert.Key == alertKey);
			}
		}

		/// <summary>
		/// Animator.Update(10f) advances the stripes animator ten seconds at once, so they appear
		/// in a later state instead of animating in. hide fires "ActionEnd" after activation.
		/// </summary>
		public void ShowCutsceneStripes(bool force = false, bool hide = false)
		{
			this.cutsceneViewController.stripes.SetActive(true);
			if (force) {
				this.cutsceneViewController.stripes.GetComponent<Animator>().Update(10f);
			}

			if (hide) {
				this.cutsceneViewController.stripes.GetComponent<Animator>().SetTrigger("ActionEnd");
			}
		}

		/// <summary>
		/// The coroutine runs on the movie controller's own MonoBehaviour. IsPauseViewScreen is set
		/// so TryPause ignores input while the movie plays, and so the movie's ResumeEvent can pass
		/// HidePauseView's guard. Pause records the play state for the later Resume.
		/// </summary>
		public void ShowMovieHUD(string movie, bool fadeOut = false, Action backgroundAction = null, bool fromWinState = false)
		{
			this.HideAllViewControllers();

			this.movieViewController.FromWinState = fromWinState;
			this.movieViewController.Show();
			this.movieViewController.StartCoroutine(
				this.movieViewController.LoadAndPlay(movie, fadeOut, backgroundAction)
			);

			ShaqFuGame.Instance.Profile.CanPlayMovie(movie);

			IsPauseViewScreen = true;
			this.Pause();

			AudioManager.Instance.TransitionToSnapshots("Movie", 0f);
		}

		/// <summary>
		/// The dialogue id is looked up with the dictionary indexer, which throws
		/// KeyNotFoundException for an unknown id. The game is paused before the dialogue starts,
		/// and the dialogue's ResumeEvent undoes it.
		/// </summary>
		public void ShowDialogueHUD(string dialogue)
		{
			this.HideAllViewControllers();

			this.dialogueViewController.Show();

			Dictionary<string, DialogueData> dialogueDatas = ShaqFuGame.Instance.DialogueDatas;

			this.Pause();

			this.dialogueViewController.StartDialogue(dialogueDatas[dialogue]);

			AudioManager.Instance.TransitionToSnapshots("Dialogue", 0f);
		}

		public bool IsHintActive {
			get {
				return this.sessionViewController.hintTexts[0].transform.parent.gameObject.activeSelf;
			}
		}

		/// <summary>
		/// Only enqueues the text; UpdateHints shows it on a later frame. "{REMOVE_HINT}" is a
		/// sentinel that hides the panel.
		/// </summary>
		public void ShowHint(string hintText)
		{
			this._hintQueue.Enqueue(hintText);
		}

		/// <summary>
		/// The timer drops every frame even with an empty queue, so after an idle stretch a new
		/// hint shows on the next frame. Each shown hint holds the slot for _hintMinTime: with 2
		/// and a queue of [A, B], A appears now and B about two seconds later. The remove sentinel
		/// sets the timer to 0, so the next queued hint follows right away.
		/// </summary>
		public void UpdateHints()
		{
			this._hintTime -= Time.deltaTime;
			if (this._hintQueue.Count <= 0) {
				return;
			}
			if (this._hintTime > 0f) {
				return;
			}
			this._hintTime = this._hintMinTime;

			this._currentHint = this._hintQueue.Dequeue();

			Text[] hintTexts = this.sessionViewController.hintTexts;

			if (this._currentHint == "{REMOVE_HINT}") {
				if (hintTexts[0].transform.parent.gameObject.activeSelf) {
					hintTexts[0].transform.parent.gameObject.SetActive(false);
				}
				this._hintTime = 0f;
			} else {
				if (!hintTexts[0].transform.parent.gameObject.activeSelf) {
					hintTexts[0].transform.parent.gameObject.SetActive(true);
				}

				this.SetHintText();
			}
		}

		/// <summary>
		/// Unlike ShowHint this applies at once, without the queue, and always substitutes for the
		/// PC platform.
		/// </summary>
		public void ShowCutsceneHint(string hintText)
		{
			Text hintLabel = this.cutsceneViewController.hintText;

			if (hintText == "{REMOVE_HINT}") {
				if (hintLabel.transform.parent.gameObject.activeSelf) {
					hintLabel.transform.parent.gameObject.SetActive(false);
				}
			} else {
				hintLabel.text = Localization.Substitute(hintText, PLATFORM.PC);

				if (!hintLabel.transform.parent.gameObject.activeSelf) {
					hintLabel.transform.parent.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// A PC with gamepad input is treated as XBOX so prompts match the device in use. The split
		/// text is laid out as leading text, a comma list of actions (one for cmpts[1], more for
		/// the cmpts[3]–[5] group), middle text, a single action for cmpts[6], and trailing text
		/// for cmpts[7]. Every part missing from the split has its element hidden.
		/// </summary>
		private void SetHintText()
		{
			if (string.IsNullOrEmpty(this._currentHint) || this._currentHint == "{REMOVE_HINT}") {
				return;
			}
			PLATFORM platform = ShaqFuGame.Instance.currentPlatform;
			if (platform == PLATFORM.PC && InputManager.Instance.currentInputSource == INPUT_SOURCE.GAMEPAD) {
				platform = PLATFORM.XBOX;
			}
			string[] texts = Localization.SplitByAction(Localization.Substitute(this._currentHint, platform));

			Text[] cmpts = this.sessionViewController.hintTexts;
			cmpts[0].text = texts[0];

			// The extra action group is hidden first and shown again only when the action list has
			// more than one entry.
			cmpts[3].transform.parent.parent.gameObject.SetActive(false);
			if (texts.Length > 1) {
				string[] paramsText = texts[1].Split(',');
				cmpts[1].transform.parent.GetComponent<ContextActionContainer>().SetAction(paramsText[0]);

				if (paramsText.Length > 1) {
					cmpts[3].transform.parent.parent.gameObject.SetActive(true);
					cmpts[3].transform.parent.GetComponent<ContextActionContainer>().SetAction(paramsText[1]);
					cmpts[4].transform.parent.GetComponent<ContextActionContainer>().SetAction(paramsText[2]);
					cmpts[5].transform.parent.GetComponent<ContextActionContainer>().SetAction(paramsText[3]);
				}
			}
			cmpts[1].transform.parent.gameObject.SetActive(texts.Length > 1);

			if (texts.Length > 2) {
				cmpts[2].text = texts[2];
			}
			cmpts[2].gameObject.SetActive(texts.Length > 2);

			if (texts.Length > 3) {
				cmpts[6].transform.parent.gameObject.SetActive(true);
				cmpts[6].transform.parent.GetComponent<ContextActionContainer>().SetAction(texts[3]);
			} else {
				cmpts[6].transform.parent.gameObject.SetActive(false);
			}
			if (texts.Length > 4) {
				cmpts[7].text = texts[4];
			}
			cmpts[7].gameObject.SetActive(texts.Length > 4);
		}

		/// <summary>
		/// Re-renders the current hint so its action prompts follow the new input source.
		/// </summary>
		private void OnChangeInputSource(INPUT_SOURCE inputSource)
		{
			this.SetHintText();
		}

		/// <summary>
		/// Applies immediately. The panel opens only when the "subtitles" setting is above 0, but
		/// the text is stored either way so OnSubtitlesSettingsChange can reveal it later. The
		/// remove sentinel clears the text so that handler will not reopen an empty panel.
		/// </summary>
		public void ShowDialogue(string hintText)
		{
			Text dialogueLabel = this.sessionViewController.dialogueText;

			if (hintText == "{REMOVE_HINT}") {
				dialogueLabel.text = string.Empty;
				if (dialogueLabel.transform.parent.gameObject.activeSelf) {
					dialogueLabel.transform.parent.gameObject.SetActive(false);
				}
			} else {
				dialogueLabel.text = Localization.Substitute(hintText, PLATFORM.PC);

				if (!dialogueLabel.transform.parent.gameObject.activeSelf && Game.Instance.CurrentGameSettings.GetParamValue<int>("subtitles") > 0) {
					dialogueLabel.transform.parent.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// show opens the panel; otherwise a done or updated trigger fires, and the tiny
		/// Animator.Update makes the animator process it in this call. Labels show the total and
		/// "(count/total)", such as "(3/10)".
		/// </summary>
		public void UpdateKillEvent(int count, int total, bool complete = false, bool show = false)
		{
			if (show) {
				this.sessionViewController.KillEventText[0].transform.parent.gameObject.SetActive(true);
			}
			else {
				this.sessionViewController.KillEventText[0].transform.parent.GetComponent<Animator>().SetTrigger(complete ? "SlayTaskDone" : "SlayTaskUpdated");
				this.sessionViewController.KillEventText[0].transform.parent.GetComponent<Animator>().Update(0.00001f);
			}
			this.sessionViewController.KillEventText[0].text = total.ToString();
			this.sessionViewController.KillEventText[1].text = string.Format("({0}/{1})", count, total);
		}

		/// <summary>
		/// Turning subtitles off hides the dialogue panel; turning them on reopens it only when a
		/// line is currently stored.
		/// </summary>
		private void OnSubtitlesSettingsChange(object sender, SettingsEventArgs settingsParamArgs)
		{
			Text dialogueLabel = this.sessionViewController.dialogueText;

			int newValue = Game.Instance.CurrentGameSettings.GetParamValue<int>("subtitles");

			if (newValue <= 0) {
				dialogueLabel.transform.parent.gameObject.SetActive(false);
			} else if (!string.IsNullOrEmpty(dialogueLabel.text)) {
				dialogueLabel.transform.parent.gameObject.SetActive(true);
			}
		}

		public void CheckClickEsc()
		{
			if (ShaqUI.IsAnyOpenedScreens) {
				return;
			}
			if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("Start Button")) {
				this.TryPause();
			}
		}

		/// <summary>
		/// A new array is built on each access. Any listed view being active blocks pausing; the
		/// pause, settings, keyboard and notify views are not in the list.
		/// </summary>
		private BaseViewController[] PauseBlockers {
			get {
				return new BaseViewController[] {
					this.cutsceneViewController,
					this.confirmViewController,
					this.loadingViewController,
					this.movieViewController,
					this.winViewController,
					this.loseViewController,
					this.dialogueViewController,
					this.gamepadViewController,
				};
			}
		}

		/// <summary>
		/// Pauses only when no pause is open, no blocker is active and the session view is active
		/// and visible. Pause runs before ShowPauseView so the pre-pause state is the one saved.
		/// </summary>
		public void TryPause()
		{
			if (IsPauseViewScreen) {
				return;
			}

			foreach (var bv in this.PauseBlockers) {
				if (bv != null && bv.gameObject != null && bv.gameObject.activeSelf) {
					return;
				}
			}

			if (this.sessionViewController != null
				&& this.sessionViewController.gameObject != null
				&& this.sessionViewController.gameObject.activeSelf
				&& this.sessionViewController.IsVisible()
			) {
				this.Pause();
				this.ShowPauseView();
			}
		}

		/// <summary>
		/// Pauses only when the game is not already paused, and resumes on OK only in that case, so
		/// an existing pause survives the popup. onOk runs after the resume.
		/// </summary>
		public override void ShowNotificationPopup(string caption, string text, Action onOk)
		{
			bool paused = false;
			if (Game.Instance.CurrentGameState.CurrentPlayState != PlayStateTypes.PAUSE) {
				this.Pause();
				paused = true;
			}
			this.notifyViewController.Show(caption, text, () => {
				if (paused) {
					this.Resume();
				}
				onOk.Invoke();
			});
		}

		/// <summary>
		/// Returns early once the controllers are found, so repeated Init calls do not register
		/// them twice. GetComponentsInChildren(true) includes inactive objects, which matters
		/// because most views start hidden; the first match of each type is used.
		/// </summary>
		protected void FindViewControllers()
		{
			if (null != this.sessionViewController) {
				return;
			}

			Transform guiSystem = GameObject.FindGameObjectWithTag("GUISystem").transform;
			this.sessionViewController = guiSystem.GetComponentsInChildren<SessionViewController>(true)[0];
			this.pauseViewController = guiSystem.GetComponentsInChildren<PauseViewController>(true)[0];
			this.loadingViewController = guiSystem.GetComponentsInChildren<LoadingViewController>(true)[0];
			this.winViewController = guiSystem.GetComponentsInChildren<WinViewController>(true)[0];
			this.loseViewController = guiSystem.GetComponentsInChildren<LoseViewController>(true)[0];
			this.movieViewController = guiSystem.GetComponentsInChildren<MovieViewController>(true)[0];
			this.dialogueViewController = guiSystem.GetComponentsInChildren<DialogueViewController>(true)[0];
			this.cutsceneViewController = guiSystem.GetComponentsInChildren<CutsceneViewController>(true)[0];
			this.settingsViewController = guiSystem.GetComponentsInChildren<SettingsViewController>(true)[0];
			this.keyboardViewController = guiSystem.GetComponentsInChildren<KeyboardViewController>(true)[0];
			this.gamepadViewController = guiSystem.GetComponentsInChildren<GamepadViewController>(true)[0];
			this.confirmViewController = guiSystem.GetComponentsInChildren<ConfirmViewController>(true)[0];
			this.notifyViewController = guiSystem.GetComponentsInChildren<NotifyViewController>(true)[0];

			// Registration puts these controllers in the base list that ShowCutsceneHUD walks
			// through viewControllers.
			this.AddViewController(this.notifyViewController);
			this.AddViewController(this.sessionViewController);
			this.AddViewController(this.pauseViewController);
			this.AddViewController(this.loadingViewController);
			this.AddViewController(this.winViewController);
			this.AddViewController(this.loseViewController);
			this.AddViewController(this.movieViewController);
			this.AddViewController(this.dialogueViewController);
			this.AddViewController(this.cutsceneViewController);
			this.AddViewController(this.settingsViewController);
			this.AddViewController(this.keyboardViewController);
			this.AddViewController(this.gamepadViewController);
			this.AddViewController(this.confirmViewController);
		}

		protected override void ShowCustomViewControllers()
		{
			this.loadingViewController.Show(null, false);
		}

		/// <summary>
		/// The movie's resume reuses the pause resume handler, and the keyboard and gamepad back
		/// events reuse the settings handler to return to the settings view.
		/// UnsubscribeEventHandlers must mirror this list exactly.
		/// </summary>
		protected override void SubscribeEventHandlers()
		{
			base.SubscribeEventHandlers();

			this.pauseViewController.ResumeEvent += this.OnPauseViewControllerResumeEvent;
			this.pauseViewController.SettingsEvent += this.OnPauseViewControllerSettingsEvent;
			this.pauseViewController.MainMenuEvent += this.OnMainMenuEvent;

			this.loseViewController.LoadCheckpointEvent += this.OnLoseViewControllerLoadCheckpointEvent;
			this.winViewController.RestartEvent += this.OnWinViewControllerRestartEvent;

			this.movieViewController.ResumeEvent += this.OnPauseViewControllerResumeEvent;
			this.dialogueViewController.ResumeEvent += this.OnDialogueViewControllerResumeEvent;

			this.settingsViewController.BackEvent += this.OnSettingsViewControllerCloseEvent;
			this.settingsViewController.GamepadEvent += this.OnGamepadEvent;
			this.settingsViewController.KeyboardEvent += this.OnKeyboardEvent;

			this.keyboardViewController.BackEvent += this.OnPauseViewControllerSettingsEvent;
			this.gamepadViewController.BackEvent += this.OnPauseViewControllerSettingsEvent;

			InputManager.Instance.OnChangeInputSource += this.OnChangeInputSource;
		}

		protected override void UnsubscribeEventHandlers()
		{
			base.UnsubscribeEventHandlers();

			this.pauseViewController.ResumeEvent -= this.OnPauseViewControllerResumeEvent;
			this.pauseViewController.SettingsEvent -= this.OnPauseViewControllerSettingsEvent;
			this.pauseViewController.MainMenuEvent -= this.OnMainMenuEvent;

			this.loseViewController.LoadCheckpointEvent -= this.OnLoseViewControllerLoadCheckpointEvent;
			this.winViewController.RestartEvent -= this.OnWinViewControllerRestartEvent;

			this.movieViewController.ResumeEvent -= this.OnPauseViewControllerResumeEvent;
			this.dialogueViewController.ResumeEvent -= this.OnDialogueViewControllerResumeEvent;

			this.settingsViewController.BackEvent -= this.OnSettingsViewControllerCloseEvent;
			this.settingsViewController.GamepadEvent -= this.OnGamepadEvent;
			this.settingsViewController.KeyboardEvent -= this.OnKeyboardEvent;

			this.keyboardViewController.BackEvent -= this.OnPauseViewControllerSettingsEvent;
			this.gamepadViewController.BackEvent -= this.OnPauseViewControllerSettingsEvent;

			InputManager.Instance.OnChangeInputSource -= this.OnChangeInputSource;
		}

		/// <summary>
		/// Clears per-session HUD state: animator indices, special moves, both dance slots, the
		/// boss bar (through its no-argument reset path) and the pause flag.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate();

			this.IconAlertIndex = 0f;
			this.BossIndex = 0f;
			this.AvatarIndex = 0f;
			this.SpecialMoveUiProxy.Clear();

			this.EndDance(true);
			this.EndDance(false);

			this.UpdateBossHealthBar();

			this.IsPauseViewScreen = false;
		}

		public void Resume()
		{
			Game.Instance.CurrentGameState.SetPlayState(wasPlayState);
		}

		public void Pause()
		{
			wasPlayState = Game.Instance.CurrentGameState.CurrentPlayState;
			Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.PAUSE);
		}

		protected override void OnGameModeChangeEvent(object sender, StrEventArg strEventArg)
		{
			Game.Instance.ActivateGameMode(strEventArg.StringData);
		}

		/// <summary>
		/// The pause view is hidden while the confirm box is open. Declining brings it back;
		/// accepting switches to "MenuGameMode". The play state is not changed here.
		/// </summary>
		private void OnMainMenuEvent(object sender, EventArgs eventArgs)
		{
			pauseViewController.Hide();
			confirmViewController.Show(Localization.GetValue("EXIT_MENU_POP_TITLE"), Localization.GetValue("EXIT_MENU_POP_TXT"),
				delegate(bool result) {
					if (result) {
						Game.Instance.ActivateGameMode("MenuGameMode");
					}
					else {
						this.pauseViewController.Show();
					}
				}
			);
		}

		/// <summary>
		/// The view is hidden first, then InvokeResumeEvent notifies listeners and restores the
		/// play state.
		/// </summary>
		private void OnPauseViewControllerResumeEvent(object sender, EventArgs eventArgs)
		{
			this.HidePauseView();
			this.InvokeResumeEvent();
		}

		private void OnPauseViewControllerSettingsEvent(object sender, EventArgs eventArgs)
		{
			this.ShowSettingsView();
		}

		private void OnSettingsViewControllerCloseEvent(object sender, EventArgs eventArgs)
		{
			this.settingsViewController.Hide();
			this.pauseViewController.Show();
		}

		private void OnGamepadEvent(object sender, EventArgs eventArgs)
		{
			/* open settings when you close gamepad menu */
			this.gamepadViewController.IsOpenedFromSettings = true;
			this.gamepadViewController.Show();
		}

		private void OnKeyboardEvent(object sender, EventArgs eventArgs)
		{
			this.keyboardViewController.Show();
		}

		/// <summary>
		/// Play resumes first. If a cutscene is active (IsCutsceneActive non-null and true),
		/// ShowCutsceneHUD hides the dialogue along with everything else and forces the stripes;
		/// otherwise the session view and main theme return.
		/// </summary>
		private void OnDialogueViewControllerResumeEvent(object sender, EventArgs eventArgs)
		{
			this.Resume();

			if (ZoneManager.Instance.IsCutsceneActive != null && ZoneManager.Instance.IsCutsceneActive.Value) {
				this.ShowCutsceneHUD(true, null);
			} else {
				this.dialogueViewController.Hide();
				this.sessionViewController.Show();

				// unpause BG music here
				AudioManager.Instance.SetMainTheme(AudioManager.Instance.CurrentMainTheme);
			}
		}

		/// <summary>
		/// Marks the level as restarted, stores the current level and checkpoint as the menu mode's
		/// DirtyLevelInfo, then activates the menu mode.
		/// </summary>
		private void OnLoseViewControllerLoadCheckpointEvent(object sender, EventArgs eventArgs)
		{
			LevelManager.Instance.Restarted = true;
			this.ShowGameHUD();

			MenuGameMode menuGameMode = (MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode");
			menuGameMode.DirtyLevelInfo = new MenuLoadLevelInfo(
				LevelManager.Instance.CurrentLevelIndex, LevelManager.Instance.CurrentCheckpointIndex, -1);

			Game.Instance.ActivateGameMode("MenuGameMode");
		}

		/// <summary>
		/// Same as the lose path, but with checkpoint 0 and without setting Restarted.
		/// </summary>
		private void OnWinViewControllerRestartEvent(object sender, EventArgs eventArgs)
		{
			this.ShowGameHUD();

			MenuGameMode menuGameMode = (MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode");
			menuGameMode.DirtyLevelInfo = new MenuLoadLevelInfo(LevelManager.Instance.CurrentLevelIndex, 0, -1);

			Game.Instance.ActivateGameMode("MenuGameMode");
		}

		/// <summary>
		/// Per frame: advance the six sliders, push the animator indices, run the alert and points
		/// timers, update the arrow, then show a queued hint and check for pause input.
		/// </summary>
		public void Update()
		{
			healthSlider.Update();
			healthMidSlider.Update();

			enemyHealthSlider.Update();
			enemyhealthMidSlider.Update();

			bossHealthSlider.Update();
			bossHealthMidSlider.Update();

			if (this.sessionViewController.gameObject.activeSelf) {
				this.sessionViewController.HudAnimator.SetFloat("AvatarIndex", this.AvatarIndex);
				this.sessionViewController.HudAnimator.SetFloat("IconAlertIndex", this.IconAlertIndex);
				this.sessionViewController.HudAnimator.SetFloat("BossIndex", this.BossIndex);
			}

			// Clamped at zero, so once expired the alert stays hidden and the next
			// ShowAlert(float) can start a new one.
			this.AlertTime -= Time.deltaTime;
			if (this.AlertTime <= 0f) {
				this.AlertTime = 0f;
				this.sessionViewController.AlertText.transform.parent.gameObject.SetActive(false);
			}

			if (this.PointsTime > 0f) {
				this.PointsTime -= Time.deltaTime;
				if (this.PointsTime <= 0f) {
					this.PointsTime = 0f;

					this.sessionViewController.HitAlert[0].transform.parent.gameObject.SetActive(false);
					this.sessionViewController.HitAlert[1].transform.parent.gameObject.SetActive(false);

					this.sessionViewController.GamePoints.transform.parent.parent.GetComponent<Animator>().SetTrigger("Gain");
				}
			}

			// Inside an active zone (unless ForceShowArrow is set) the arrow is hidden and the
			// timer is held at the after-zone delay.
			if (ZoneManager.Instance.IsZoneActive() && !ZoneManager.Instance.ForceShowArrow) {
				if (this.sessionViewController.Arrow.activeSelf) {
					this.sessionViewController.Arrow.SetActive(false);
				}
				this.arrowTimer = this._arrowAfterZoneDelay;
			}
			else {
				this.arrowTimer -= Time.deltaTime;
				// The XOR is true only when "timer negative" differs from the arrow's visibility,
				// so this toggles just on a change; the arrow stays hidden while the loading view
				// is up.
				if (this.arrowTimer < 0f ^ this.sessionViewController.Arrow.activeSelf) {
					bool isLoadingActive = loadingViewController != null && loadingViewController.gameObject.activeSelf;
					this.sessionViewController.Arrow.SetActive(this.arrowTimer < 0f && !isLoadingActive);
					if (!isLoadingActive && this.arrowTimer < 0f) {
						this.sessionViewController.Arrow.GetComponent<Animator>().SetInteger("Direction", ZoneManager.Instance.IsDownArrowDirection() ? 1 : 0);
					}
				}
				// Non-down arrows blink. With delay 3, active 2 and inactive 4, the arrow shows 3
				// s after leaving the zone, stays 2 s, resets to 4 so the next frame hides it,
				// then shows again 4 s later. Down arrows stay shown.
				if (this.arrowTimer < -_arrowActiveTime
					&& !ZoneManager.Instance.IsDownArrowDirection()
				) {
					this.arrowTimer = _arrowInactiveTime;
				} else if (this.arrowTimer < 0f) {
					Vector3? arrowPosition = ZoneManager.Instance.GetArrowPosition();
					if (arrowPosition != null) {
						// Subtracting Vector3.one shifts the viewport range to −1..0 before
						// scaling, so the position is measured from the top-right corner: viewport
						// (0.5, 0.5) becomes (−960, −540).
						Vector2 viewport = Vector2.Scale(Camera.main.WorldToViewportPoint(arrowPosition.Value) - Vector3.one, new Vector2(1920f, 1080f));
						this.sessionViewController.Arrow.GetComponent<RectTransform>().anchoredPosition = viewport;
					}
					else {
						this.sessionViewController.Arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-209f, 250f);
					}
				}
			}

			UpdateHints();
			CheckClickEsc();
		}

		/// <summary>
		/// Moves the hint panel to the player's screen position, on the same 1920×1080 scale, only
		/// while the panel is visible.
		/// </summary>
		public void UpdatePlayerPosition(Vector3 position)
		{
			if (this.sessionViewController.hintTexts[0].transform.parent.gameObject.activeSelf) {
				this.sessionViewController.hintTexts[0].transform.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.Scale(Camera.main.WorldToViewportPoint(position), new Vector2(1920f, 1080f));
			}
		}

		public void LateUpdate()
		{
		}

		/// <summary>
		/// The handler is copied to a local before the null check, the usual pattern so an
		/// unsubscribe in between cannot leave a null call. Resume runs after the listeners, so
		/// they still run in the paused state.
		/// </summary>
		protected virtual void InvokeResumeEvent()
		{
			var handler = this.ResumeEvent;

			if (handler != null) {
				handler(this, EventArgs.Empty);
			}

			this.Resume();
		}
	}
}
