/*
 * Each frame the wave entities are processed one at a time: a wave that has not started waits on
 * ZoneManager's dead count and zone time, then its own delay, and a started wave runs its groups'
 * timers and calls Spawn for each group whose timer is out. Spawn takes a pooled entity, sets up
 * its components and registers it with LevelManager and ZoneManager. Every component read here is
 * written back with SetElement once changed. The last wave frame lowers ZoneManager's WavesCount.
 */
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Runs the waves that a zone activates. A wave starts once the zone's dead count reaches its
	/// deathCountTrigger, its time reaches timeTrigger and then its own delay is out: it resets the
	/// dead count (unless notResetDeadCount) and shows its hint. Each actor group then takes its
	/// actors from their pool, the first after the group's delay and the next a period apart, and
	/// puts them on the ground beside the zone's camera target (the group's spawn point "left" or
	/// "right" of it, between the zone's zMin and zMax) as enemies of the zone. A wave whose actors
	/// are all out ends.
	/// </summary>
	public class WaveSystem : EntitySystem
	{
		/// <summary>
		/// Filled in Begin and indexed by entity index.
		/// </summary>
		EventedList<WaveComponent> waveComponents;
		EventedList<ZoneComponent> zoneComponents;
		EventedList<EntityComponent> entityComponents;
		EventedList<GameObjectComponent> goComponents;
		EventedList<ActorComponent> actorComponents;
		EventedList<HealthComponent> healthComponents;
		EventedList<MecanimComponent> mecanimComponents;
		EventedList<ShaqCharacterControllerComponent> characterControllerComponents;

		public WaveSystem() : base(typeof(WaveComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			waveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<WaveComponent>();
			zoneComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
			entityComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
			healthComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
			mecanimComponents = entityWorld.ComponentsManager.GetComponentsMapByType<MecanimComponent>();
			characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			if (!entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			var wc = waveComponents[entityIndex];
			if (!wc.Started)
			{
				// Both triggers must hold before the delay counts down; with deathCountTrigger 5
				// and four dead, the wave waits with its delay untouched.
				if (ZoneManager.Instance.EnemiesDeadCount < wc.deathCountTrigger || ZoneManager.Instance.zoneTime < wc.timeTrigger)
				{
					return;
				}
				// The lowered delay is written back so the countdown carries over frames; a delay
				// of 1.5 at 60 frames per second runs out after about 90 frames.
				wc.delay -= Time.deltaTime;
				if (wc.delay > 0f)
				{
					waveComponents.SetElement(entityIndex, wc);
					return;
				}
				// Started is stored before the dead count is reset, so later frames skip the
				// trigger checks that the reset would now fail.
				wc.Started = true;
				waveComponents.SetElement(entityIndex, wc);
				if (!wc.notResetDeadCount)
				{
					ZoneManager.Instance.DeadEnemiesSet(0);
				}
				if (!string.IsNullOrEmpty(wc.hintText))
				{
					ShaqFuGame.Instance.SessionHud.ShowHint(wc.hintText);
				}
			}

			// Stays false when every group has nothing left, or when actors is null or empty, so
			// such a wave ends on the frame it starts.
			bool spawning = false;
			for (int i = 0; wc.actors != null && i < wc.actors.Count; i++)
			{
				WaveSpawnObject group = wc.actors[i];
				if (group.TotalToSpawn <= 0)
				{
					continue;
				}
				spawning = true;
				group.Timer -= Time.deltaTime;
				// A failed Spawn leaves the timer at or below zero and the count unchanged, so it
				// is retried next frame without waiting Period. With Timer 0, Period 2 and three
				// to spawn, actors come at 0, 2 and 4 seconds.
				if (group.Timer <= 0f && Spawn(group, wc.ZoneIndex))
				{
					group.TotalToSpawn--;
					group.Timer = group.Period;
				}
				// The group is written back so its timer and count are kept in the list.
				wc.actors[i] = group;
			}
			if (!spawning)
			{
				ZoneManager.Instance.WavesCount--;
				entityWorld.DeactivateEntity(entityIndex, true);
			}
		}

		private bool Spawn(WaveSpawnObject group, int zoneIndex)
		{
			// A negative index means the pool has no free entity under the group's name, and
			// nothing is changed.
			int actorIndex = entityWorld.EntityPool.GetFreeEntity(group.Name);
			if (actorIndex < 0)
			{
				return false;
			}
			ZoneComponent zone = zoneComponents[zoneIndex];
			Vector3 position = GridHelper.GenerateRandomSpawnPositionOnGround(actorIndex, group.SpawnPoint == WaveComponent.SPAWN_LEFT, zone.zMin, zone.zMax, zone.spawnY);

			GameObjectComponent go = goComponents[actorIndex];
			// Written back before ActivateEntity, so activation sees it; a Hide group's actors get
			// false.
			go.AutoActivate = !group.Hide;
			goComponents.SetElement(actorIndex, go);
			entityWorld.ActivateEntity(actorIndex);
			go.transform.position = position;
			go.gameObject.layer = SFConstants.LAYER_ENEMIES;

			ActorComponent actor = actorComponents[actorIndex];
			// Restore comes first so the wave settings below are not undone.
			actor.Restore();
			actor.IsWaveEnemy = true;
			actor.zoneName = entityComponents[zoneIndex].entityName;
			actor.ChangeLayerZ = group.ChangeLayerZ;
			actor.ShouldNotIncreaseDeadCount = group.ActorShouldNotIncreaseDeadCount;
			actorComponents.SetElement(actorIndex, actor);

			if (healthComponents != null && entityWorld.EntityHasComponent(actorIndex, typeof(HealthComponent)))
			{
				HealthComponent health = healthComponents[actorIndex];
				health.health = health.MaxHealth;
				health.IsDead = false;
				healthComponents.SetElement(actorIndex, health);
			}
			if (characterControllerComponents != null && entityWorld.EntityHasComponent(actorIndex, typeof(ShaqCharacterControllerComponent)))
			{
				ShaqCharacterControllerComponent controller = characterControllerComponents[actorIndex];
				controller.LookAtRight = group.LookAtRight;
				characterControllerComponents.SetElement(actorIndex, controller);
			}
			// A negative Armed leaves the actor's armed state as it is.
			if (group.Armed >= 0 && mecanimComponents != null && entityWorld.EntityHasComponent(actorIndex, typeof(MecanimComponent)))
			{
				MecanimComponent mecanim = mecanimComponents[actorIndex];
				mecanim.armedState = group.Armed;
				mecanim.SetInteger(ModHelper.ARMED_PARAM, group.Armed);
				mecanimComponents.SetElement(actorIndex, mecanim);
			}

			// The caller lowers the group's count only after this true result.
			LevelManager.Instance.Groups["enemy"].Add(actorIndex);
			ZoneManager.Instance.AddWaveEnemy(actorIndex);
			return true;
		}
	}
}
