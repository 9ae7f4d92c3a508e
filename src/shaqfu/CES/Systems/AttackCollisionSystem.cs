using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.SystemManagers;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// What the attacks touch. Each frame an attack's IsDirty goes back to false; an enabled one
	/// whose proxy records a contact with an entity that has a HitComponent sharing a bit of its
	/// mask, other than its own actor, is dirty. With an AttackComponent, each living target that
	/// it has not struck yet and that ignores no damage loses its damage, which counts for the
	/// attacker's TotalDamage and for the attack's stat in the stats API; a target at 0 is killed as
	/// the kill cheat kills and counts for the attack's kill stat, and one that is not an actor (a
	/// barrel) is destroyed: it joins the zone manager's destroyed objects and counts once for the
	/// player's TotalDestruction. The HUD's enemy bar (the boss bar for an actor with a bossName)
	/// shows the struck enemy's health.
	/// </summary>
	public class AttackCollisionSystem : EntitySystem
	{
		EventedList<AttackCollisionComponent> attackCollisionComponents;
		EventedList<AttackComponent> attackComponents;
		EventedList<HitComponent> hitComponents;
		EventedList<HealthComponent> healthComponents;
		EventedList<ModComponent> modComponents;
		EventedList<ActorComponent> actorComponents;
		EventedList<BattleStatsComponent> statsComponents;

		public AttackCollisionSystem() : base(typeof(AttackCollisionComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
			attackComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
			hitComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HitComponent>();
			healthComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
			modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
			actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
			statsComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleStatsComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			AttackCollisionComponent collision = attackCollisionComponents[entityIndex];
			collision.IsDirty = false;
			if (collision.IsEnabled && collision.Proxy != null && entityWorld.IsEntityActive(entityIndex))
			{
				Touch(entityIndex, ref collision, collision.Proxy.triggersEnter);
				Touch(entityIndex, ref collision, collision.Proxy.triggersStay);
			}
			attackCollisionComponents.SetElement(entityIndex, collision);
		}

		/// <summary>
		/// A contact lost while the attack was out gets no exit message: the next use starts clean.
		/// </summary>
		public override void DeactivateEntity(int entityIndex)
		{
			if (attackCollisionComponents[entityIndex].Proxy != null)
			{
				attackCollisionComponents[entityIndex].Proxy.Clear();
			}
		}

		private void Touch(int entityIndex, ref AttackCollisionComponent collision, ReuseList<Collider> contacts)
		{
			bool isAttack = HasComponent(entityIndex, typeof(AttackComponent));
			for (int i = 0; i < contacts.Total; i++)
			{
				int index = LevelManager.Instance.MaskMapping.GetIndexByCollider(contacts.InnerList[i]);
				if (index < 0 || !HasComponent(index, typeof(HitComponent)) || (hitComponents[index].Mask & collision.Mask) == 0)
				{
					continue;
				}
				int target = hitComponents[index].ActorId >= 0 ? hitComponents[index].ActorId : index;
				if (isAttack && target == attackComponents[entityIndex].ActorId)
				{
					continue;
				}
				collision.IsDirty = true;
				if (isAttack)
				{
					Strike(entityIndex, target);
				}
			}
		}

		private void Strike(int attackIndex, int target)
		{
			AttackComponent attack = attackComponents[attackIndex];
			if (!HasComponent(target, typeof(HealthComponent)) || healthComponents[target].IsDead || attack.affectedTargets.Contains(target)
				|| ModHelper.IsIgnoreDamage(modComponents[target], attack.passIgnoreDamage, attack.passKnockdown))
			{
				return;
			}
			attack.affectedTargets.Add(target);

			HealthComponent health = healthComponents[target];
			health.health -= attack.damage;
			IStatsApi statsApi = ShaqFuGame.Instance.StatsApi;
			if (!string.IsNullOrEmpty(attack.statsAPI))
			{
				statsApi.UpdateStat(attack.statsAPI);
			}
			if (health.health <= 0f)
			{
				health.Kill();
				modComponents[target].AddModifier(ModHelper.CreateDefaultDeathMod(), 0f);
				if (!string.IsNullOrEmpty(attack.killStatsAPI))
				{
					statsApi.UpdateStat(attack.killStatsAPI);
				}
				if (!HasComponent(target, typeof(ActorComponent)) && entityWorld.PlayerIndex >= 0 && ZoneManager.Instance.AddInteractiveDeadActor(target))
				{
					BattleStatsComponent playerStats = statsComponents[entityWorld.PlayerIndex];
					playerStats.TotalDestruction++;
					statsComponents.SetElement(entityWorld.PlayerIndex, playerStats);
				}
			}
			healthComponents.SetElement(target, health);

			if (attack.ActorId >= 0 && HasComponent(attack.ActorId, typeof(BattleStatsComponent)))
			{
				BattleStatsComponent stats = statsComponents[attack.ActorId];
				stats.TotalDamage += attack.damage;
				statsComponents.SetElement(attack.ActorId, stats);
			}

			if (HasComponent(target, typeof(ActorComponent)))
			{
				string bossName = actorComponents[target].bossName;
				if (string.IsNullOrEmpty(bossName))
				{
					ShaqFuGame.Instance.SessionHud.UpdateEnemyHealthBar(target, health.health, health.MaxHealth);
				}
				else
				{
					ShaqFuGame.Instance.SessionHud.UpdateBossHealthBar(health.health, health.MaxHealth, bossName);
				}
			}
		}
	}
}
