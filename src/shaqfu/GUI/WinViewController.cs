/*
 * Shows the end-of-level results. BindData stores the battle stats, fills every value and score
 * label and reports the total to LevelManager. Show hides the rows, the total and the buttons,
 * then starts _Show, which reveals the seven rows one by one. Each row's value and score count up
 * from zero while a looping sound plays and the running total grows. Any key pressed during the
 * count stops it, rebinds the final figures at once and shows the buttons. Otherwise gamepad A, B
 * and X continue, exit and restart. BindData must run before Show, because _Show reads _stat.
 */
using System;
using System.Collections;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI {
	public class WinViewController : BaseViewController {
		public Text TimeLabel;
		public Text KilledValueLabel;
		public Text KilledScoreLabel;
		public Text ObjectValueLabel;
		public Text ObjectScoreLabel;
		public Text ComboValueLabel;
		public Text ComboScoreLabel;
		public Text SphereValueLabel;
		public Text SphereScoreLabel;
		public Text ScoreLabel;
		public Text LongStrikeValueLabel;
		public Text LongStrikeScoreLabel;
		public Text TotalDamageValueLabel;
		public Text TotalDamageScoreLabel;
		public Text TotalEnergyValueLabel;
		public Text TotalEnergyScoreLabel;
		public GameObject ButtonsContainer;
		public RawImage Back;

		public event EventHandler<EventArgs> RestartEvent;

		/// <summary>
		/// Set by BindData, then read by _Show and rebound when the count is skipped.
		/// </summary>
		BattleStatsComponent _stat;

		/// <summary>
		/// True while _Show runs, and only then can a key press skip the count.
		/// </summary>
		bool _showing = false;

        /// <summary>
        /// Id of the looping count sound, where 0 means none is playing.
        /// </summary>
        uint _soundId;

		public void BindData(BattleStatsComponent stats) {
			_stat = stats;

			// The cast binds before the division: 125.7 seconds gives 125/60 = 2 and 125%60 = 5,
			// so the label reads "2:05".
			TimeLabel.text = string.Format("{0}:{1:00}", (int)stats.TimeElapsed / 60, (int)stats.TimeElapsed % 60);
			string pts = " " + Localization.GetValue("LVL_CMPLT_POINTS");

			KilledValueLabel.text = stats.TotalKillActors + string.Empty;
			KilledScoreLabel.text = stats.GetKillActorsScore() + pts;

			ObjectValueLabel.text = stats.TotalDestruction + string.Empty;
			ObjectScoreLabel.text = stats.GetDestructionScore() + pts;

			ComboValueLabel.text = stats.TotalComboPoints + string.Empty;
			ComboScoreLabel.text = stats.GetTotalComboScore() + pts;

			SphereValueLabel.text = stats.TotalPickupLoot + string.Empty;
			SphereScoreLabel.text = stats.GetTotalPickupLootScore() + pts;

			LongStrikeValueLabel.text = stats.LongKickStrike + string.Empty;
			LongStrikeScoreLabel.text = stats.GetTotalLongStrikeScore() + pts;

			TotalDamageValueLabel.text = Mathf.Ceil(stats.TotalDamage) + string.Empty;
			TotalDamageScoreLabel.text = stats.GetTotalDamageScore() + pts;

			TotalEnergyValueLabel.text = Mathf.Ceil(stats.TotalEnergySpent) + string.Empty;
			TotalEnergyScoreLabel.text = stats.GetTotalEnergyScore()+ pts;

			// The total is padded to five digits, so 1234 reads "01234".
			ScoreLabel.text = " " + stats.GetTotalScore().ToString("00000");

			LevelManager.Instance.UpdatePoints(stats.GetTotalScore());
		}

		public override void Show() {
			base.Show();

			// Hides every child of the object found as "Points", and _Show re-enables each row as
			// it reaches it.
			var points = transform.FindInChildrenRecursively("Points");
			foreach (Transform point in points)
				point.gameObject.SetActive(false);
			
			ScoreLabel.transform.parent.gameObject.SetActive(false);

			ButtonsContainer.SetActive(false);

			StartCoroutine(_Show());
		}
		
		public void Update() {
			if(!IsOnTop) {
				return;
			}

			// Skips the count: stops the loop sound, reveals everything and rebinds the final
			// figures, which also reports the total to LevelManager again.
			if(Input.anyKeyDown && _showing) {
				if (_soundId > 0)
				{
					AudioManager.Instance.StopSound(_soundId);
					_soundId = 0;
				}

				// Stopping the coroutines cuts _Show short, so its own sound stop never runs,
				// which is why the sound is stopped above.
				StopAllCoroutines();
				_showing = false;
				var points = transform.FindInChildrenRecursively("Points");
				foreach (Transform point in points)
					point.gameObject.SetActive(true);

				ScoreLabel.transform.parent.gameObject.SetActive(true);
				
				BindData(_stat);

				ButtonsContainer.SetActive(true);

				// The selection is cleared and then set to FirstSelected while
				// _dontPlaySelectSound is raised, so the focus moves without the select sound.
				EventSystem.current.SetSelectedGameObject(null);
				_dontPlaySelectSound = true;
				EventSystem.current.SetSelectedGameObject(FirstSelected);
				_dontPlaySelectSound = false;

			} else {
				if(InputManager.Instance.IsInputFromGamepad) {
					if(InputManager.Instance.GetGamepadButtonDown("A Button")) {
						OnContinueClick();	
					}

					if(InputManager.Instance.GetGamepadButtonDown("B Button")) {
						OnExitClick();
					}

					if(InputManager.Instance.GetGamepadButtonDown("X Button")) {
						OnRestartClick();
					}
				}
			}
		}

		public override void OnDisable() {
			base.OnDisable();
		}

		IEnumerator _Show() {
			_showing = true;

			yield return new WaitForSeconds(0.3f);

			string pnts = " " + Localization.GetValue("LVL_CMPLT_POINTS");

			// Rows in both arrays use the same order, so each label pair matches its stat pair by
			// index.
			var scores = new[, ] {
				{KilledValueLabel, KilledScoreLabel},
				{ObjectValueLabel, ObjectScoreLabel},
				{ComboValueLabel, ComboScoreLabel},
				{LongStrikeValueLabel, LongStrikeScoreLabel},
				{SphereValueLabel, SphereScoreLabel},
				{TotalDamageValueLabel, TotalDamageScoreLabel},
				{TotalEnergyValueLabel, TotalEnergyScoreLabel}
			};

			// Mixing int and float entries makes this a float array. Every value is then rounded
			// up with Mathf.Ceil when shown.
			var stats = new[, ] {
				{_stat.TotalKillActors, _stat.GetKillActorsScore()},
				{_stat.TotalDestruction, _stat.GetDestructionScore()},
				{_stat.TotalComboPoints, _stat.GetTotalComboScore()},
				{_stat.LongKickStrike, _stat.GetTotalLongStrikeScore()},
				{_stat.TotalPickupLoot, _stat.GetTotalPickupLootScore()},
				{Mathf.Ceil(_stat.TotalDamage), _stat.GetTotalDamageScore()},
				{Mathf.Ceil(_stat.TotalEnergySpent), _stat.GetTotalEnergyScore()}
			};

			ScoreLabel.transform.parent.gameObject.SetActive(true);

			int score = 0;
			// The count of 7 must match the number of rows in both arrays.
			for (int i = 0; i < 7; i++)
			{
				scores[i, 0].transform.parent.gameObject.SetActive(true);
				float time = 1.0f;
				// A row with zero score skips the animation and simply shows its final figures.
				if(stats[i, 1] > 0) {
                    if (_soundId == 0)
                        AudioManager.Instance.PlaySound("UIScoreLoop", Vector3.zero, out _soundId);
					// time falls from 1 to 0 over 0.3 seconds, and each figure shows its (1 -
					// time) share. For example, 40 points at time 0.5 shows 20.
					while(time > 0) {

						scores[i, 0].text = Mathf.Ceil(stats[i, 0] * (1 - time)).ToString();
						scores[i, 1].text = Mathf.Ceil(stats[i, 1] * (1 - time)).ToString() + pnts;
						ScoreLabel.text = " " + (score + Mathf.Ceil(stats[i, 1] * (1 - time))).ToString("00000");

						yield return null;

						time -= Time.deltaTime / 0.3f;
					}
                    if (_soundId > 0)
                    {
                        AudioManager.Instance.StopSound(_soundId);
                        _soundId = 0;
                    }
				}

				// Sets the exact final figures, because the loop can end one frame short of them.
				scores[i, 0].text = Mathf.Ceil(stats[i, 0]).ToString();
				scores[i, 1].text = Mathf.Ceil(stats[i, 1]).ToString() + pnts;
				// Each row adds its rounded-up score, so the final total equals the sum of the row
				// scores shown.
				score += Mathf.CeilToInt(stats[i, 1]);
				ScoreLabel.text = " " + score.ToString("00000");

				// Pauses 0.25 seconds before the next row.
				yield return new WaitForSeconds(0.25f);
			}

			AudioManager.Instance.PlaySound("UIScoreButtonsAppear");
			ButtonsContainer.SetActive(true);

			EventSystem.current.SetSelectedGameObject(null);
			_dontPlaySelectSound = true;
			EventSystem.current.SetSelectedGameObject(FirstSelected);
			_dontPlaySelectSound = false;
            if (_soundId > 0)
            {
                AudioManager.Instance.StopSound(_soundId);
                _soundId = 0;
            }

			_showing = false;
		}

		public void OnContinueClick() {
			int nextLevel = LevelManager.Instance.CurrentLevelIndex + 1;
			var gm = (MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode");
			// With 5 levels, current index 4 gives next 5, which is at least 5, so the credits are
			// shown instead of a new level.
			if(nextLevel >= ShaqFuGame.Instance.LevelDatas.Count) {
				gm.ShowCredits = true;
				Game.Instance.ActivateGameMode("MenuGameMode");
			} else {
				// Queues the next level with a second argument of 0 for the menu mode to load.
				gm.DirtyLevelInfo = new MenuLoadLevelInfo(nextLevel, 0);
				Game.Instance.ActivateGameMode("MenuGameMode");
			}
		}
		
		public void OnExitClick() {
			InvokeGameModeChangeEvent(new StrEventArg("MenuGameMode"));
		}

		public void OnRestartClick() {
			InvokeRestartEvent();
		}
		
		protected virtual void InvokeRestartEvent() {
			// Copied to a local so that the null check and the call see the same delegate.
			var handler = RestartEvent;
			if(handler != null) {
				handler(this, EventArgs.Empty);
			}
		}
	}
}
