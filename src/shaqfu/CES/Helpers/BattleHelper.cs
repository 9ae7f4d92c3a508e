/*
 * Static battle helpers that fetch component lists from an EntityWorld by type and index them by
 * entity. They read an entity's current attack type, test camera bounds, start the cutscene
 * entity, kill the active wave enemies and release an AI's slot. Components that get changed are
 * written back to their list with SetElement.
 */
#region using directives

using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Ai;
using com.lordazo.shaqfu.CES.Components.Counter;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Components.UI;
using com.lordazo.shaqfu.CES.Models.Mods;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Managers.SimpleEvents;
using com.lordazo.shaqfu.Utils;
using UnityEngine;

#endregion

namespace com.lordazo.shaqfu.CES.Helpers
{
	public static class BattleHelper
	{
        public static string GetCurrentAttackType(EntityWorld world, int entityIndex)
        {
            EventedList<BattleComponent> battleComponents =
                world.ComponentsManager.GetComponentsMapByType<BattleComponent>();

            EventedList<AttackComponent> attackComponents =
                world.ComponentsManager.GetComponentsMapByType<AttackComponent>();


            // An entity with no current attack gives null.
            if (string.IsNullOrEmpty(battleComponents[entityIndex].CurrentAttack))
            {
                return null;
            }
            
            // The index returned by GetAttackIndex is used as an entity index into the
            // AttackComponent list, and the attack type is read from that entry.
            int index = battleComponents[entityIndex].GetAttackIndex(battleComponents[entityIndex].CurrentAttack);
            return attackComponents[index].attackType;
        }

		public static bool InCameraBounds(EntityWorld world, int entityIndex, float offset = 0.0f)
		{
			EventedList<GameObjectComponent> gameObjectComponents =
				world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();

			// Viewport x runs from 0 at the left edge to 1 at the right, and offset narrows the
			// band on both sides. With offset 0.1, x must lie strictly between 0.1 and 0.9.
			Vector3 position = Camera.main.WorldToViewportPoint(gameObjectComponents[entityIndex].transform.position);
            return position.x > 0.0f + offset && position.x < 1.0f - offset;
        }

        public static void StartCutscene(EntityWorld entityWorld, string[] cutsceneList, bool isActive)
        {
            EventedList<CutsceneComponent> cutsceneComponents =
                entityWorld.ComponentsManager.GetComponentsMapByType<CutsceneComponent>();
            // Uses the entity registered under "cutsceneIndex", which
            // SessionEWFactory.UpdateIndexes sets. The queue receives the cutscene entries in list
            // order.
            int index = entityWorld.GetIndex("cutsceneIndex");
            CutsceneComponent cutsceneComponent = cutsceneComponents[index];
            cutsceneComponent.ActionsQueue = new Queue<string>(cutsceneList);
            cutsceneComponent.IsDirty = true;
            // The changed copy is stored back before the entity is activated, so the queue and
            // IsDirty are in place when it runs.
            cutsceneComponents.SetElement(index, cutsceneComponent);
            ZoneManager.Instance.IsCutsceneActive = isActive;
            entityWorld.ActivateEntity(index);
		    
		    AudioManager.Instance.TransitionToSnapshots("Cutscene", 0);
        }

        public static void KillAll(EntityWorld entityWorld)
        {
            EventedList<ActorComponent> actorComponents =
                entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
            EventedList<HealthComponent> healthComponents =
                entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
            EventedList<ModComponent> modComponents =
                entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();

            for(int entityIndex = 0; entityIndex < entityWorld.EntitiesBitMask.Count; entityIndex++)
            {
                // Only active wave enemies that are not already dead are killed.
                if (!entityWorld.IsEntityActive(entityIndex))
                {
                    continue;
                }
                if (!actorComponents[entityIndex].IsWaveEnemy)
                {
                    continue;
                }
                HealthComponent healthComponent = healthComponents[entityIndex];
                if (healthComponent.IsDead)
                {
                    continue;
                }
                healthComponent.Kill();
                // Stored back so that Kill stays in the list.
                healthComponents.SetElement(entityIndex, healthComponent);

                ModComponent modComponent = modComponents[entityIndex];
                modComponent.AddModifier(ModHelper.CreateDefaultDeathMod());
            }
        }

        public static void ReleaseSlot(ref AIBattleHelperComponent aiHelper)
        {
            aiHelper.SlotMoveTimer = float.NegativeInfinity;
            // The slot is released while SlotMoveName still holds its name, and the name is
            // cleared afterwards.
            SlotManager.Instance.ReleaseSlot(aiHelper.SlotMoveName);
            aiHelper.SlotReleaseTime = -1;
            aiHelper.SlotMoveName = null;

            // Picks a new range: the base attackRange plus half of a random value in [-gap, gap].
            // With range 2 and gap 1, the result lands between 1.5 and 2.5.
            aiHelper.AttackRange = aiHelper.attackRange + 0.5f * Random.Range(-aiHelper.attackRangeGap, aiHelper.attackRangeGap);
        }
    }
}
