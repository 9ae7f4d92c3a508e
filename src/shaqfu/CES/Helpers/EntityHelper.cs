/*
 * Creates entities in the session game mode's EntityWorld from serialized entity data. It fills
 * pools filtered by name, fills pools from "name=count" entries, creates helper entities
 * registered by name, and creates saved entities that are activated at once. The coroutine
 * variants run through CoroutineHolder and wait for each entity's creation coroutine to finish
 * before starting the next one. Each method gets its world from the "SessionGameMode" state.
 * CreateAndActivateEntities also takes a world and records the name indexes there.
 */
#region using directives

#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Managers;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Helpers;
using UnityEngine;

#endregion

#endregion

namespace com.lordazo.shaqfu.CES.Helpers {
	public static class EntityHelper {
		#region public methods

		public static IEnumerator CreatePool (string resourceID, string[] disableMask = null) {
			// The resource is found by an ID built from resourceID and "entity". resourceID then
			// also serves as the name filter for the pool.
			ResourceObject resource = ResourceManager.Instance.GetResourceByID(EntityWorld.CreateResourceID(resourceID, "entity"));
			yield return CoroutineHolder.Instance.StartCoroutine(CreatePoolFromEntitiesSl(resource.DeserializedObject as EntitiesSL, resourceID, disableMask));
		}

		public static void CreatePoolForEntity (EntitySL entitySl, int count) {
			GameMode gm = (GameMode) Game.Instance.Modes.GetState("SessionGameMode");
			if (entitySl.IsEmpty) {
				return;
			}
			// Nothing is created when a free entity with this name is already pooled, so repeated
			// calls do not grow the pool.
			if (gm.EntityWorld.EntityPool.HasFreeEntity(entitySl.name)) {
				return;
			}
			// poolCount has to be set before creation for the count to take effect.
			entitySl.poolCount = count;
			gm.EntityWorld.CreateEntityOnTheRun(entitySl);
		}

		public static IEnumerator CreatePoolFromEntitiesSl (EntitiesSL entities, string type, string[] disableMask = null) {
			GameMode gm = (GameMode) Game.Instance.Modes.GetState("SessionGameMode");
			// Keeps entities whose name contains type, so "orc" matches "orc_big".
			List<EntitySL> list = entities.FilterEntities((entitySl) => entitySl.name.IndexOf(type) >= 0);
			foreach (EntitySL entitySl in list) {
				if (disableMask != null) {
					bool found = false;
					// An entity whose name contains any mask string is left out.
					foreach (string mask in disableMask) {
						if (entitySl.name.IndexOf(mask) >= 0) {
							found = true;
							break;
						}
					}
					if (found) {
						continue;
					}
				}

				if (entitySl.IsEmpty) {
					continue;
				}

				yield return CoroutineHolder.Instance.StartCoroutine(gm.EntityWorld.CreateEntityOnTheRunAsync(entitySl));
			}
		}
        
		#endregion

		public static int[] CreateAndActivateEntities (EntityWorld entityWorld, EntitiesSL entitiesSl) {
			
			GameMode gm = (GameMode) Game.Instance.Modes.GetState("SessionGameMode");
			// Creation uses the session world, but the name indexes are written to the entityWorld
			// argument.
			var indexes = gm.EntityWorld.CreateEntitiesFromSave(entitiesSl);
			var gameObjects = gm.EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			var soundComponents = gm.EntityWorld.ComponentsManager.GetComponentsMapByType<SoundComponent>();
			var entitiesComponents = gm.EntityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
			
			foreach (var index in indexes) {
				gm.EntityWorld.ActivateEntity(index);
				gameObjects[index].gameObject.SetActive(true);
				// The new entity's sound starts paused.
				SoundHelper.PauseSound(soundComponents[index]);
				entityWorld.SetIndex(entitiesComponents[index].entityName, index);
			}
			return indexes;
		}

		public static void CreateHelpers(EntitiesSL entitiesSl) {
			// Null or empty input creates nothing.
			if (entitiesSl == null || entitiesSl.entities == null || entitiesSl.entities.Length <= 0 ) {
				return;
			}
			GameMode gm = (GameMode) Game.Instance.Modes.GetState("SessionGameMode");

			foreach (EntitySL entitySl in entitiesSl.entities)
			{
				if (entitySl.IsEmpty)
				{
					continue;
				}

				// Helpers are not poolable, and only the first created index is kept.
				int helperIndex = gm.EntityWorld.CreateEntityOnTheRun(entitySl, poolable: false)[0];

				// Only helpers with a slot index of 0 or more are activated straight away.
				if (entitySl.slotIndex >= 0)
				{
					gm.EntityWorld.ActivateEntity(helperIndex);
				}

				string[] names = entitySl.name.Split('#');
				// Only names with exactly one '#' are registered: "helper#camera" is registered as
				// "camera". Names with no '#' or with more than one are still created, but get no
				// index.
				if (names.Length != 2)
				{
					continue;
				}

				string entityNameKey = names[1];
				gm.EntityWorld.SetIndex(entityNameKey, helperIndex);
			}
		}

		public static IEnumerator CreatePoolFromList(EntitiesSL entities, string[] list)
		{
			if (list == null || list.Length <= 0)
			{
				yield break;
			}

			GameMode sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
			foreach (string poolData in list)
			{
				// "enemy=5" gives name "enemy" and count 5. Entries of any other shape are
				// skipped, and a non-numeric count throws FormatException.
				string[] split = poolData.Split('=');
				if (split.Length != 2)
				{
					continue;
				}
				string entityName = split[0];
				int count = int.Parse(split[1]);
				// Skipped when a free entity with this name is already pooled.
				if (sessionGm.EntityWorld.EntityPool.HasFreeEntity(entityName))
				{
					continue;
				}

				EntitySL entitySl = entities.GetEntityWithName(entityName);
				if(entitySl.IsEmpty)
				{
					continue;
				}

				// The merged result replaces the entity data, and that merged data is what
				// receives poolCount and gets created.
				entitySl = entitySl.RecursiveMerge();

				entitySl.poolCount = count;
				yield return CoroutineHolder.Instance.StartCoroutine(sessionGm.EntityWorld.CreateEntityOnTheRunAsync(entitySl, poolable: false));
			}
		}
	}
}
