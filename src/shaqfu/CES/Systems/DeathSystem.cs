using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Takes an active actor whose health is dead out of the fight once: it counts for the
	/// player's stats and for its own stat in the stats API, a wave enemy leaves its zone (which
	/// updates the zone's kill counter on the HUD), and the body stays among the zone's dead
	/// actors until the zone lets it go.
	/// </summary>
	public class DeathSystem : EntitySystem
	{
		EventedList<ActorComponent> actorComponents;
		EventedList<HealthComponent> healthComponents;
		EventedList<BattleStatsComponent> statsComponents;

		public DeathSystem() : base(typeof(ActorComponent), typeof(HealthComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
			healthComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
			statsComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var actor = actorComponents[entityIndex];
			if (actor.IsDead || !healthComponents[entityIndex].IsDead || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			actor.IsDead = true;
			int playerIndex = entityWorld.PlayerIndex;
			if (!actor.StatsUpdated && statsComponents != null && playerIndex >= 0)
			{
				actor.StatsUpdated = true;
				BattleStatsComponent stats = statsComponents[playerIndex];
				stats.TotalKillActors++;
				statsComponents.SetElement(playerIndex, stats);
				if (!string.IsNullOrEmpty(actor.statsAPI))
				{
					ShaqFuGame.Instance.StatsApi.UpdateStat(actor.statsAPI);
				}
			}
			actorComponents.SetElement(entityIndex, actor);

			if (actor.IsWaveEnemy)
			{
				ZoneManager zoneManager = ZoneManager.Instance;
				zoneManager.RemoveWaveEnemy(entityIndex, actor.ShouldNotIncreaseDeadCount);
				if (zoneManager.KillCount > 0)
				{
					ShaqFuGame.Instance.SessionHud.UpdateKillEvent(zoneManager.EnemiesDeadCount, zoneManager.KillCount, zoneManager.EnemiesDeadCount >= zoneManager.KillCount);
				}
			}
			ZoneManager.Instance.AddDeadActor(entityIndex);
		}
	}
}
