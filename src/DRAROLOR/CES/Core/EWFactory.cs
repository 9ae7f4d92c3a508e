/*
 * Builds entities in an entity world from serialized entity descriptions and keeps each entity's
 * component bit mask in step with its component data. CreateEntities flattens each description and
 * reserves a slot for it, reusing an empty one or appending a new one. It then attaches a game
 * object, which is a preloaded instance, a new prefab instance or an empty object, writes the
 * mask, optionally applies component values and fills the entity component. After the batch it
 * runs setup for every slot and parents loose game objects to the world container. The lifecycle
 * hooks pass each entity to every system whose mask the entity fully includes, and descriptions
 * with a pool count hand their indexes to the world's entity pool.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.DRAROLOR.Utils.String;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Core
{
    public class EWFactory
    {
		#region Vars
		public static Dictionary<string, int> Cache = new Dictionary<string, int> ();
		/// <summary>
		/// Keyed by prefab name and shared by every factory instance; entity creation takes the
		/// first listed instance and removes it from the list, so each preloaded object goes to one
		/// entity only.
		/// </summary>
		public static Dictionary<string, ResourceInstances> PreloadedInstances = new Dictionary<string, ResourceInstances>();
		/// <summary>
		/// Must be set, through the constructor or SetEntityWorld, before any creation, hook or
		/// component method runs, since they all dereference it.
		/// </summary>
		public EntityWorld EntityWorld;
		#endregion
        /// <summary>
        /// Default parameterless constructor
        /// </summary>
        public EWFactory()
        {

        }
        /// <summary>
        /// Constructor initializes EntityWorld
        /// </summary>
        /// <param name="entityWorld"></param>
        public EWFactory(EntityWorld entityWorld)
        {
            EntityWorld = entityWorld;
        }

        /// <summary>
        /// Method sets EntityWorld
        /// </summary>
        /// <param name="entityWorld"></param>
        public void SetEntityWorld(EntityWorld entityWorld)
        {
			EntityWorld = entityWorld;
		}

		#region Cache
		public static string CachePath(string levelName)
		{
			// Example: levelName "Forest" gives dataPath, then Resources, Bundles and
			// "Forest_instances.txt", joined with the platform's directory separator.
			return Application.dataPath + Path.DirectorySeparatorChar + "Resources" + Path.DirectorySeparatorChar + "Bundles" + Path.DirectorySeparatorChar + levelName + "_instances.txt";
		}

		public static void DumpCacheToFile (string levelName)
		{
		}

		private static void CacheResource(string prefabName)
		{
		}	


		#endregion

		#region Entities
		
		/// <summary>
		/// Create Entities From Entity Structure List
		/// </summary>
		/// <param name="entities"></param>
		/// <returns></returns>
		public virtual int[] CreateEntities(EntitySL[] entities)
        {
			// Component storage is prepared from the whole array before any single entity is
			// created.
			EntityWorld.ComponentsManager.InitializeComponentsFromEntitiesArray (entities);
			// Starts with one slot per description, but a description with a pool count above 1
			// yields several indexes, so the array grows as needed.
			int[] entityIndexes = new int[entities.Length];
			int counter = 0;
		    for (int i = 0; i < entities.Length; i++)
		    {
				//flatten entity's components and initialize
		        var entity = entities[i].RecursiveMerge();
				var createdIndexes = CreateEntity (entity);

				// Example: pool counts 0 and 3 give 1 and then 3 indexes; for the second
				// description counter 1 + 3 exceeds the length 2, so the array is resized to 4.
				if (counter + createdIndexes.Length > entityIndexes.Length)
					Array.Resize (ref entityIndexes, counter + createdIndexes.Length);

				for (int j = 0; j < createdIndexes.Length; j++) {
					entityIndexes [counter + j] = createdIndexes [j];
				}
				counter += createdIndexes.Length;
			}
			OnEntityWorldInitialized();
            // Setup runs for every slot in the world, including ones created before this batch and
            // recycled slots, and only after the whole batch is created and initialized.
            for (int i = 0; i < EntityWorld.EntitiesBitMask.Count; i++)
            {
                OnSetupEntity(i);
            }
            
			OnEntityWorldComplete ();
			return entityIndexes;
        }

		public virtual int[] CreateEntitiesFromResource(ResourceObject entitiesResource)
        {
            // An empty resource gives null here, and null is passed on as it is; it creates no
            // entities.
            var entities = !entitiesResource.Empty ? entitiesResource.DeserializedObject as EntitiesSL : null;
			
			EntityWorld.ComponentsManager.InitializeComponentsFromEntities (entities);

			// With no entities an empty array is returned, and the setup and completion steps of
			// CreateEntities are skipped.
			return null != entities ? CreateEntities (entities.entities) : new int[0];
        }

        public virtual int[] CreateEntitiesFromSave(EntitiesSL entities)
        {
			// Save data goes straight to CreateEntities, without the resource-level component
			// initialization step.
			return CreateEntities (entities.entities);
        }

		/// <summary>
		/// Reserves a slot index. It reuses the first empty index if there is one; otherwise it
		/// appends a blank mask and grows component storage by MAX_ENTITIES_COUNT when the mask
		/// list has reached capacity. Either way the index is queued for recaching.
		/// </summary>
		protected virtual int CreateEntity()
		{
			EntityWorld.Recache = true;
			if (EntityWorld.EmptyEntitiesIndexes.First != null)
			{
				int entityIndex = EntityWorld.EmptyEntitiesIndexes.First.Value;
				EntityWorld.EmptyEntitiesIndexes.RemoveFirst();
				EntityWorld.RecacheIndexes.Add(entityIndex);
				return entityIndex;
			}

			if (EntityWorld.EntitiesBitMask.Count >= EntityWorld.ComponentsManager.MaxEntitiesCount)
			{
				// Example: with capacity 1024 and 1024 masks already present, storage grows to
				// 1024 + MAX_ENTITIES_COUNT before the mask for index 1024 is added, so the new
				// index lies within the component maps.
				EntityWorld.ComponentsManager.Resize(EntityWorld.ComponentsManager.MaxEntitiesCount + EntityWorld.MAX_ENTITIES_COUNT);
			}
			// The new mask is blank; every caller overwrites it with the entity's real mask.
			EntityWorld.EntitiesBitMask.Add(new Utils.Collections.BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount));
			EntityWorld.RecacheIndexes.Add(EntityWorld.EntitiesBitMask.Count-1);
			return EntityWorld.EntitiesBitMask.Count - 1;
		}

		/// <summary>
		/// Create an entity from pool
		/// </summary>
		/// <param name="componentTypes"></param>
		/// <returns></returns>
		public virtual int CreateEntity(params Type[] componentTypes)
		{
			// Each type is registered with the components manager and its bit is ORed into a fresh
			// mask that replaces any mask a reused slot had. Default components are not added
			// here, no game object is made and systems are not called; only OnEntityHasCreated
			// fires. With no types the entity gets an empty mask.
			int index = CreateEntity();
			var mask = new Utils.Collections.BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount);
            
            foreach (var subtype in componentTypes)
            {
				EntityWorld.ComponentsManager.AddComponentType(subtype);
				mask = mask.Or(new Utils.Collections.BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount, Managers.ComponentsBitManager.GetBitMaskFor(subtype)));
            }
			EntityWorld.entitiesBitMask[index] = mask;
			OnEntityHasCreated(index);
			return index;
		}

        public virtual int[] CreateEntity(EntitySL entitySL, bool initialize = true)
        {
			// A pool count of zero or less still creates one entity; each loop pass builds one
			// full copy from the same description.
			var poolCount = entitySL.poolCount > 0 ? entitySL.poolCount : 1;
			int[] newIndexes = new int[poolCount];
			for (int i = 0; i < poolCount; i++) {
				int entityIndex = CreateEntity ();
				newIndexes [i] = entityIndex;

				// Called once per copy, with the same description each time.
				EntityWorld.ComponentsManager.InitializeComponentsFromEntity(entitySL);
				var goComponents = EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();

                if (entitySL.HasComponent(typeof(PrefabComponent)))
                {
                    ComponentSL prefabComponent = entitySL.GetComponentByType(typeof(PrefabComponent));
					string prefabName = string.Empty;
					if (prefabComponent.HasParam("randomPrefabs"))
					{
						// Picks one listed prefab uniformly; the integer Range excludes its upper
						// bound, so three names give index 0, 1 or 2.
						string[] prefabNames = prefabComponent.GetParamWithName("randomPrefabs").GetStringArray;
						int index = UnityEngine.Random.Range(0, prefabNames.Length);
						prefabName = prefabNames[index];
					}
					else {
						prefabName = prefabComponent.GetParamWithName("prefabName").GetString;
					}

					if (!string.IsNullOrEmpty(prefabName))
					{

					    // An already loaded resource is found by the ID made from the prefab name;
					    // failing that, the prefab is lazily loaded as an internal prefab
					    // resource.
					    ResourceObject resourceObject = ResourceManager.Instance.GetResourceByID(
					        EntityWorld.CreateResourceID(prefabName));
					    if (resourceObject == null)
					    {
					        resourceObject = ResourceManager.Instance.LazyLoadResource(
					            new ResourceObject(ResourceTypes.Prefab, ResourceLocationTypes.Internal,
					                prefabName));
					    }
                        GameObject go;

						if (PreloadedInstances.ContainsKey(prefabName) && PreloadedInstances[prefabName].Instances.Count > 0)
                        {
							// A preloaded instance is moved to the origin with identity rotation
							// and switched active then inactive, which gives its components their
							// enable and disable callbacks and leaves it inactive.
							go = PreloadedInstances [prefabName].Instances[0] as GameObject;
                            go.transform.position = Vector3.zero;
                            go.transform.rotation = Quaternion.identity;
                            go.SetActive(true);
                            go.SetActive(false);
                            PreloadedInstances[prefabName].Instances.RemoveAt(0);
						}
						else
                        {
						// Used when no preloaded instance is left for this prefab name.
						go = UnityEngine.Object.Instantiate(resourceObject.DeserializedObject as GameObject, Vector3.zero, Quaternion.identity);
                        }

                        // Names join the description name, "%" and the slot index, e.g.
                        // "Goblin%12", so pooled copies get distinct names.
                        go.name = entitySL.name + "%" + entityIndex;
						goComponents[entityIndex] = new GameObjectComponent(go);

						CacheResource(prefabName);
                    }
                }
				else {
					GameObject go = new GameObject(entitySL.name + "%" + entityIndex);
					goComponents[entityIndex] = new GameObjectComponent(go); 
				}

				// The mask comes from the description's component list plus every default
				// component and replaces whatever a reused slot held.
				EntityWorld.entitiesBitMask[entityIndex] = CreateMaskFromComponents(entitySL.components);
				OnEntityHasCreated(entityIndex);
					// With initialize false, component values from the description are not applied
					// and no system's InitializeEntity is called.
					if (initialize) {
						InitializeEntity(entityIndex, entitySL);

					}

				var entityComponents = EntityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
				var entityComponent = entityComponents[entityIndex];
				entityComponent.entityName = entitySL.name;
				// The entity type falls back to the template type when the description's own type
				// is null or empty.
				entityComponent.entityType = !string.IsNullOrEmpty (entitySL.type) ? entitySL.type : entitySL.templateType;
				entityComponent.templateName = entitySL.name;
				entityComponent.guid = entitySL.guid;
				entityComponents [entityIndex] = entityComponent;

				// Every created entity ends with its game object inactive; the null check covers
				// copies that got no game object.
				if (null != goComponents [entityIndex].gameObject) {
					goComponents [entityIndex].gameObject.SetActive (false);
				}
			} 
			
			// Only an explicit positive pool count registers the new indexes with the pool, keyed
			// by the description name.
			if (entitySL.poolCount > 0) {
				EntityWorld.EntityPool.AddFreeEntities(entitySL.name, newIndexes, entitySL);
			}
			return newIndexes;

        }

		/// <summary>
		/// Create an Entity Asynchronously
		/// </summary>
		/// <param name="entitySL"></param>
		/// <param name="initialize"></param>
		/// <returns></returns>
		public virtual IEnumerator CreateEntityAsync(EntitySL entitySL, bool initialize = true)
		{

			// Performs the same steps as the synchronous CreateEntity; the whole body runs on the
			// first MoveNext, which then yields the index array as the coroutine's single value.
			var poolCount = entitySL.poolCount > 0 ? entitySL.poolCount : 1;
			int[] newIndexes = new int[poolCount];
			for (int i = 0; i < poolCount; i++) {
				int entityIndex = CreateEntity ();
				newIndexes [i] = entityIndex;

				EntityWorld.ComponentsManager.InitializeComponentsFromEntity(entitySL);
				var goComponents = EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();

				if (entitySL.HasComponent(typeof(PrefabComponent)))
				{
					ComponentSL prefabComponent = entitySL.GetComponentByType(typeof(PrefabComponent));


					string prefabName = string.Empty;
					if (prefabComponent.HasParam("randomPrefabs"))
					{
						string[] prefabNames = prefabComponent.GetParamWithName("randomPrefabs").GetStringArray;
						int index = UnityEngine.Random.Range(0, prefabNames.Length);
						prefabName = prefabNames[index];
					}
					else {
						prefabName = prefabComponent.GetParamWithName("prefabName").GetString;
					}

					if (!string.IsNullOrEmpty(prefabName))
					{

						ResourceObject resourceObject = ResourceManager.Instance.GetResourceByID(
							EntityWorld.CreateResourceID(prefabName));
						if (resourceObject == null)
						{
							resourceObject = ResourceManager.Instance.LazyLoadResource(
								new ResourceObject(ResourceTypes.Prefab, ResourceLocationTypes.Internal,
									prefabName));
						}
						UnityEngine.GameObject go;

						if (PreloadedInstances.ContainsKey(prefabName) && PreloadedInstances[prefabName].Instances.Count > 0)
						{
							go = PreloadedInstances [prefabName].Instances[0] as UnityEngine.GameObject;
							go.transform.position = UnityEngine.Vector3.zero;
							go.transform.rotation = UnityEngine.Quaternion.identity;
							go.SetActive(true);
							go.SetActive(false);
							PreloadedInstances[prefabName].Instances.RemoveAt(0);
						}
						else
						{
							go = UnityEngine.Object.Instantiate(resourceObject.DeserializedObject as UnityEngine.GameObject, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
						}

						go.name = entitySL.name + "%" + entityIndex;
						goComponents[entityIndex] = new GameObjectComponent(go);

						CacheResource(prefabName);
					}
				}
				else {
					UnityEngine.GameObject go = new UnityEngine.GameObject(entitySL.name + "%" + entityIndex);
					goComponents[entityIndex] = new GameObjectComponent(go);
				}

				EntityWorld.entitiesBitMask[entityIndex] = CreateMaskFromComponents(entitySL.components);
				OnEntityHasCreated(entityIndex);
				if (initialize) {
					InitializeEntity(entityIndex, entitySL);

				}

				var entityComponents = EntityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
				var entityComponent = entityComponents[entityIndex];
				entityComponent.entityName = entitySL.name;
				entityComponent.entityType = !string.IsNullOrEmpty (entitySL.type) ? entitySL.type : entitySL.templateType;
				entityComponent.templateName = entitySL.name;
				entityComponent.guid = entitySL.guid;
				entityComponents [entityIndex] = entityComponent;

				if (null != goComponents [entityIndex].gameObject) {
					goComponents [entityIndex].gameObject.SetActive (false);
				}
			} 

			if (entitySL.poolCount > 0) {
				EntityWorld.EntityPool.AddFreeEntities(entitySL.name, newIndexes, entitySL);
			}

			yield return newIndexes;
		}

		#region Events

		/// <summary>
		/// All Entities Complete, clean-up here
		/// </summary>
		public virtual void OnEntityWorldComplete()
		{
			// Every game object that has no parent is placed under the world container, and the
			// world is then marked complete. An entity with an empty prefab name has no game object.
			var goEntities = EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			for (int i = 0; i < EntityWorld.EntitiesBitMask.Count; i++)
			{
				var goEntity = goEntities[i];
				if (goEntity.transform != null && goEntity.transform.parent == null)
				{
					goEntity.transform.parent = EntityWorld.Container.transform;
				}
			}

			// Marked complete only after every parentless game object has been placed under the
			// container.
			EntityWorld.IsComplete = true;
		}

			
			/// <summary>
		/// All components are initialized, we are (about)
		/// To setup our entities
		/// </summary>
		public virtual void OnEntityWorldInitialized()
        {

        }

        public virtual void OnNewEntitiesInitialized(bool poolable = false)
        {
            
        }

		public virtual void OnNewEntitiesComplete()
		{

		}

        public virtual void OnEntityHasInitialized(int entityIndex, EntitySL entitySL)
        {
			// Each hook below calls, in system array order, only systems whose bit mask is fully
			// included in the entity's mask; for example, a system needing Position and Velocity
			// matches an entity with Position, Velocity and Render, but not one with Position
			// alone.
			if (EntityWorld.SystemManager.Systems == null)
				return;
			var entityMask = EntityWorld.EntitiesBitMask[entityIndex];
			for (int i = 0; i < EntityWorld.SystemManager.Systems.Length; i++)
			{
				var system = EntityWorld.SystemManager.Systems[i];
				if (!entityMask.IsIncludeAll(system.SystemBitMask))
                    continue;
				system.InitializeEntity(entityIndex, entitySL);
			}
        }


        public virtual void OnSetupEntity(int entityIndex)
        {
			if (EntityWorld.SystemManager.Systems == null)
				return;

			var entityMask = EntityWorld.EntitiesBitMask[entityIndex];
			for (int i = 0; i < EntityWorld.SystemManager.Systems.Length; i++)
			{
				var system = EntityWorld.SystemManager.Systems[i];
				if (!entityMask.IsIncludeAll(system.SystemBitMask))
                    continue;
				
                system.SetupEntity(entityIndex);
            }
        }

        public virtual void OnSaveEntity(int entityIndex)
        {
			if (EntityWorld.SystemManager.Systems == null)
				return;

			var entityMask = EntityWorld.EntitiesBitMask[entityIndex];
			for (int i = 0; i < EntityWorld.SystemManager.Systems.Length; i++)
			{
				var system = EntityWorld.SystemManager.Systems[i];
				if (!entityMask.IsIncludeAll(system.SystemBitMask))
                    continue;

				system.SaveEntity(entityIndex);
            }
        }

        public virtual void OnDeactivateEntity(int entityIndex)
        {
			if (EntityWorld.SystemManager.Systems == null)
				return;

			var entityMask = EntityWorld.EntitiesBitMask[entityIndex];
			for (int i = 0; i < EntityWorld.SystemManager.Systems.Length; i++)
			{
				var system = EntityWorld.SystemManager.Systems[i];
				if (!entityMask.IsIncludeAll(system.SystemBitMask))
                    continue;

				system.DeactivateEntity(entityIndex);
            }
        }

        public virtual void OnRemoveEntity(int entityIndex)
        {
			if (EntityWorld.SystemManager.Systems == null)
				return;

			var entityMask = EntityWorld.EntitiesBitMask[entityIndex];
			for (int i = 0; i < EntityWorld.SystemManager.Systems.Length; i++)
			{
				var system = EntityWorld.SystemManager.Systems[i];
				if (!entityMask.IsIncludeAll(system.SystemBitMask))
                    continue;

				system.RemoveEntity(entityIndex);
			}

			// After the systems run, each default component slot is replaced with a new instance
			// of its type, reset and given its defaults when it supports that.
			foreach (var componentType in ComponentsManager.DefaultComponents)
			{
				IEventedList components = EntityWorld.ComponentsManager.GetComponentsMapByType(componentType);
				if (components != null)
				{
					object component = components[entityIndex];
					component = Activator.CreateInstance(componentType);
					if (component != null && component is IResetableComponent)
					{
						(component as IResetableComponent).Reset();
					}
					if (component is IDefaultValueComponent)
					{
						(component as IDefaultValueComponent).ApplyDefault(entityIndex);
					}
					components.SetElementDeprecated(entityIndex, component);
				}
			}
        }

        public virtual void OnEntityHasCreated(int entityIndex)
        {

        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initialize Entity from Entity Structure List
        /// </summary>
        /// <param name="entityIndex"></param>
        /// <param name="entitySL"></param>
        public virtual void InitializeEntity(int entityIndex, EntitySL entitySL)
		{
			// Components come from the flattened description, so inherited ones are applied too,
			// in list order, before the systems initialize the entity.
			var entity = entitySL.RecursiveMerge();
			foreach (var component in entity.components)
			{
				AddComponent(entityIndex, component);				
			}
			OnEntityHasInitialized(entityIndex, entitySL);
                
		}
		#endregion

		#endregion
		#region Components
		public void AddComponent(int entityIndex, ComponentSL componentSL)
		{
			var goEntities = EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
		    // Applies one described component to the slot only when a map exists for its type,
		    // passing the current element so creation can build on it; the entity's mask is not
		    // changed here, as CreateEntity sets it beforehand.
		    System.Type type = StringUtils.GetTypeByName(componentSL.name);
            if (EntityWorld.ComponentsManager.HasComponentsMapByType(type))
            {
				IEventedList components = EntityWorld.ComponentsManager.GetComponentsMapByType(type);
                components.SetElementDeprecated(entityIndex,
                            ComponentsManager.CreateComponentFromSL(componentSL, type, goEntities[entityIndex], entityIndex, components[entityIndex]));
			}		
		}

		/// <summary>
		/// Add a single component type to an entity
		/// </summary>
		/// <param name="entityIndex"></param>
		/// <param name="componentType"></param>
		public void AddComponent(int entityIndex, Type componentType)
		{
			var goEntities = EntityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			if (EntityWorld.ComponentsManager.HasComponentsMapByType(componentType))
			{
				IEventedList components = EntityWorld.ComponentsManager.GetComponentsMapByType(componentType);
				// Writes a newly created component when a map exists, and sets the type's mask bit
				// even when no map exists.
				components.SetElementDeprecated(entityIndex, EntityWorld.ComponentsManager.CreateComponent(componentType, goEntities[entityIndex], entityIndex));
			}
			EntityWorld.entitiesBitMask[entityIndex] = AddMask(EntityWorld.entitiesBitMask[entityIndex], componentType);
		}

		public void RemoveComponent(int entityIndex, Type componentType)
		{

			// Acts only when the entity has the component: the slot gets a new default instance
			// and the type's bit is cleared.
			if (EntityWorld.EntityHasComponent(entityIndex, componentType))
			{

				if (EntityWorld.ComponentsManager.HasComponentsMapByType(componentType))
				{
					IEventedList components = EntityWorld.ComponentsManager.GetComponentsMapByType(componentType);
					components.SetElementDeprecated(entityIndex, Activator.CreateInstance(componentType));
				}
				EntityWorld.entitiesBitMask[entityIndex] = RemoveMask(EntityWorld.entitiesBitMask[entityIndex], componentType);
			}
		}

		public BitArrayMask CreateMaskFromComponents(ComponentSL[] components)
		{
            BitArrayMask newMask = new BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount);
			foreach (var component in components)
			{
                // Each description component name is resolved to a type and its bit is ORed in.
                Type componentType = StringUtils.GetTypeByName(component.name);
                newMask = newMask.Or(new BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount,
                    Managers.ComponentsBitManager.GetBitMaskFor(componentType)));
            }
			foreach (var subtype in ComponentsManager.DefaultComponents)
			{
				newMask = AddMask(newMask, subtype);
			}
			return newMask;
		}

		public BitArrayMask AddMask(BitArrayMask entityMask, Type componentType)
		{
            // Callers must store the returned mask, as every caller here does with
            // entitiesBitMask.
            entityMask = entityMask.Or(new BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount,
                Managers.ComponentsBitManager.GetBitMaskFor(componentType)));
            return entityMask;			
		}

		public BitArrayMask RemoveMask(BitArrayMask entityMask, Type componentType)
		{
            // XOR toggles the type's bits, so it clears them only when they are set. Example: mask
            // 1011 with component bit 0010 gives 1001, and RemoveComponent checks membership
            // first.
            entityMask = entityMask.Xor(new BitArrayMask(Managers.ComponentsBitManager.TotalBytesCount,
                Managers.ComponentsBitManager.GetBitMaskFor(componentType)));
            return entityMask;			
		}
		#endregion
		#region Save/Load State
		/// <summary>
		/// Default save method
		/// </summary>
		public virtual void SaveWorld()
		{
		   
		}

        /// <summary>
        /// Save data to a predefined Save data
        /// </summary>
        /// <param name="saveData"></param>
        public virtual void SaveWorldToSave(SaveData saveData)
		{

        }
        #endregion
	}
}
