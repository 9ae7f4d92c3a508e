using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// While the level is played, not behind a pause, a dialogue or a movie, the player's stats
	/// count the time played (TimeElapsed) and the session HUD's points counter shows its score.
	/// </summary>
	public class BattleStatsSystem : EntitySystem
	{
		EventedList<BattleStatsComponent> statsComponents;

		public BattleStatsSystem() : base(typeof(BattleStatsComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			statsComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>();
		}

		public override bool CheckProcessing()
		{
			return Game.Instance.CurrentGameState.CurrentPlayState == PlayStateTypes.PLAY;
		}

		public override void ProcessEntity(int entityIndex)
		{
			if (entityIndex != entityWorld.PlayerIndex || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			BattleStatsComponent stats = statsComponents[entityIndex];
			stats.TimeElapsed += Time.deltaTime;
			statsComponents.SetElement(entityIndex, stats);
			ShaqFuGame.Instance.SessionHud.ShowPoints(stats.GetTotalScore());
		}
	}
}
