using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.CES.Structs;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	/// <summary>
	/// Gives mods to entities: from an entity's mod groups, by name, or from a list.
	/// </summary>
	public static class ModHelper
	{
		public const string DEATH_MOD_NAME = "Death";
		public const string IGNORE_DAMAGE_MOD_NAME = "IgnoreDamage";
		public const string KNOCKDOWN_MOD_NAME = "Knockdown";
		public const string ATTACK_BLOCKING_TYPE = "Attack";
		public const string ARMED_PARAM = "Armed";
		public const string DROP_WEAPON_EVENT = "dropWeapon";

		public static int GetCurrentPlayerIndex(EntityWorld world)
		{
			return world.PlayerIndex;
		}

		/// <summary>
		/// Gives the target the mods of the group of the source's inventory; without a source, of
		/// the target's own. A missing group, name or inventory gives nothing.
		/// </summary>
		public static void ApplyModGroup(EntityWorld world, int targetIndex, string groupName, int sourceIndex = -1)
		{
			if (string.IsNullOrEmpty(groupName))
			{
				return;
			}
			var inventories = world.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
			int ownerIndex = sourceIndex >= 0 ? sourceIndex : targetIndex;
			if (inventories == null || ownerIndex < 0)
			{
				return;
			}
			ApplyModList(world, targetIndex, inventories[ownerIndex].GetGroup(groupName));
		}

		/// <summary>
		/// Gives the entity the mods named in mods ("a;b") that its own group groupName holds.
		/// </summary>
		public static void ApplyMods(EntityWorld world, int targetIndex, string mods, string groupName)
		{
			if (string.IsNullOrEmpty(mods) || targetIndex < 0)
			{
				return;
			}
			var inventories = world.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
			IMod[] group = inventories != null ? inventories[targetIndex].GetGroup(groupName) : null;
			if (group == null)
			{
				return;
			}
			var names = new List<string>(mods.Split(';'));
			var selected = new List<IMod>();
			foreach (var mod in group)
			{
				if (names.Contains(mod.Name))
				{
					selected.Add(mod);
				}
			}
			ApplyModList(world, targetIndex, selected.ToArray());
		}

		/// <summary>
		/// Adds each mod to the entity's ModComponent, delayed ones to its queue.
		/// </summary>
		public static void ApplyModList(EntityWorld world, int targetIndex, IMod[] mods)
		{
			var modComponents = world.ComponentsManager.GetComponentsMapByType<ModComponent>();
			if (mods == null || modComponents == null || targetIndex < 0)
			{
				return;
			}
			var modComponent = modComponents[targetIndex];
			foreach (var mod in mods)
			{
				modComponent.AddModifierAuto(mod, 0f, null, Vector3.zero);
			}
			modComponents.SetElement(targetIndex, modComponent);
		}

		/// <summary>
		/// The mod that makes a killed entity go through its death.
		/// </summary>
		public static IMod CreateDefaultDeathMod()
		{
			return new BaseMod(DEATH_MOD_NAME, 0f, null, DEATH_MOD_NAME);
		}

		/// <summary>
		/// Takes the entity's weapon away: its armed state becomes 0. With dropWeapon, its
		/// "dropWeapon" spawn event also fires, so the weapon its description names lands on the
		/// ground.
		/// </summary>
		public static void DropArmed(EntityWorld world, int entityIndex, bool dropWeapon)
		{
			var mecanimComponents = world.ComponentsManager.GetComponentsMapByType<MecanimComponent>();
			if (mecanimComponents != null && mecanimComponents[entityIndex].IsCreated)
			{
				var mecanimComponent = mecanimComponents[entityIndex];
				mecanimComponent.armedState = 0;
				mecanimComponent.SetInteger(ARMED_PARAM, 0);
				mecanimComponents.SetElement(entityIndex, mecanimComponent);
			}
			else
			{
				var animator = world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex].animator;
				if (animator != null)
				{
					animator.SetInteger(ARMED_PARAM, 0);
				}
			}

			var spawnComponents = world.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
			if (dropWeapon && spawnComponents != null && spawnComponents[entityIndex].IsCreated)
			{
				var spawnComponent = spawnComponents[entityIndex];
				spawnComponent.AddEvent(DROP_WEAPON_EVENT);
				spawnComponents.SetElement(entityIndex, spawnComponent);
			}
		}

		/// <summary>
		/// True when a running mod that the ignore list does not name blocks attacks: it blocks
		/// everything, or its blocking types include "Attack".
		/// </summary>
		public static bool IsAttackBlocked(ModComponent modComponent, string[] ignoreMods)
		{
			if (modComponent.CurrentModifiers == null)
			{
				return false;
			}
			for (int i = 0; i < modComponent.CurrentModifiers.Total; i++)
			{
				ModStruct current = modComponent.CurrentModifiers.InnerList[i];
				if (!current.IsActive() || (ignoreMods != null && Array.IndexOf(ignoreMods, current.mod.Name) >= 0))
				{
					continue;
				}
				if (current.mod.GetBlockAll())
				{
					return true;
				}
				List<string> blockingTypes;
				if (current.mod.StringListValues != null
					&& current.mod.StringListValues.TryGetValue(ModParams.PARAM_BLOCKING_TYPES, out blockingTypes)
					&& blockingTypes.Contains(ATTACK_BLOCKING_TYPE))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the entity takes no damage: an "IgnoreDamage" mod runs and the attack does not
		/// pass it, or a "Knockdown" mod runs and the attack does not pass knockdowns.
		/// </summary>
		public static bool IsIgnoreDamage(ModComponent modComponent, bool passIgnoreDamage, bool passKnockdown)
		{
			return (!passIgnoreDamage && modComponent.IsActive(IGNORE_DAMAGE_MOD_NAME))
				|| (!passKnockdown && modComponent.IsActive(KNOCKDOWN_MOD_NAME));
		}
	}
}
