using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Ends the level when an entity carrying a win or lose condition becomes active. Its
	/// activation marks the condition dirty; the system then handles it once and marks that it
	/// was. A lose shows the lose screen at once. A win starts its cutscene, if any, waits
	/// winDelay of play, unlocks the next level with the player's points and shows the player's
	/// stats on the win screen, or plays its movie, which then leaves for the menu.
	/// </summary>
	public class WinLoseSystem : EntitySystem
	{
		EventedList<WinLoseConditionComponent> conditionComponents;
		EventedList<BattleStatsComponent> statsComponents;

		float winTimer;

		public WinLoseSystem() : base(typeof(WinLoseConditionComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			conditionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<WinLoseConditionComponent>();
			statsComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>();
		}

		/// <summary>
		/// The level is over only while it is played, not behind a pause, a dialogue or a movie.
		/// </summary>
		public override bool CheckProcessing()
		{
			return Game.Instance.CurrentGameState.CurrentPlayState == PlayStateTypes.PLAY;
		}

		public override void ActivateEntity(int entityIndex)
		{
			base.ActivateEntity(entityIndex);
			var c = conditionComponents[entityIndex];
			if (c.WasDirty)
			{
				return;
			}
			c.IsDirty = true;
			conditionComponents.SetElement(entityIndex, c);
			winTimer = c.winDelay;
			if (c.type == WinLoseConditionComponent.TYPE_WIN && c.winCutscene != null && c.winCutscene.Length > 0)
			{
				BattleHelper.StartCutscene(entityWorld, c.winCutscene, false);
			}
		}

		public override void ProcessEntity(int entityIndex)
		{
			var c = conditionComponents[entityIndex];
			if (!c.IsDirty || c.WasDirty || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
			if (c.type == WinLoseConditionComponent.TYPE_LOSE)
			{
				Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.LOSE);
				sessionHud.LoseLevel();
			}
			else if (c.type == WinLoseConditionComponent.TYPE_WIN)
			{
				winTimer -= Time.deltaTime;
				if (winTimer > 0f)
				{
					return;
				}
				BattleStatsComponent stats = statsComponents[entityWorld.PlayerIndex];
				Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.WIN);
				LevelManager.Instance.UnlockNextLevel(stats.GetTotalScore());
				if (string.IsNullOrEmpty(c.movie))
				{
					sessionHud.WinLevel(stats, !c.fadeOut);
				}
				else
				{
					sessionHud.ShowMovieHUD(c.movie, c.fadeOut, null, true);
				}
			}
			else
			{
				return;
			}
			c.WasDirty = true;
			conditionComponents.SetElement(entityIndex, c);
		}
	}
}
