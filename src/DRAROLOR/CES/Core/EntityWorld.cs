using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Core
{
    /// <summary>
    /// The entities of one game mode: their masks, component storage, systems, pool and the
    /// game object that holds their objects. An entity is an index; a removed index is handed out
    /// again before the storage grows.
    /// </summary>
    public class EntityWorld
    {
        /// <summary>
        /// The step by which the component storage grows.
        /// </summary>
        public const int MAX_ENTITIES_COUNT = 256;

        public EntityWorld(int entityWorldType, EWFactory factory)
        {
            CurrentEntityWorldType = entityWorldType;
            ComponentsManager = new ComponentsManager(MAX_ENTITIES_COUNT);
            SystemManager = new SystemManager(this);
            entitiesBitMask = new MaskList(this);
            entityWorldFactory = factory;
            factory.SetEntityWorld(this);
            EntityPool = new EntityPool(this);
        }

        public int CurrentEntityWorldType { get; private set; }
        public ComponentsManager ComponentsManager { get; private set; }
        public SystemManager SystemManager { get; private set; }
        public EntityPool EntityPool { get; private set; }
        public EWFactory entityWorldFactory;
        private GameObject container;

        /// <summary>
        /// The parent of the entities' game objects; made again after DestroyContainer.
        /// </summary>
        public GameObject Container
        {
            get
            {
                if (container == null)
                    container = new GameObject("EntityWorld%" + CurrentEntityWorldType);
                return container;
            }
        }
        public bool IsComplete { get; set; }

        /// <summary>
        /// One mask per index ever handed out. Every index whose mask is set is recached by the
        /// systems before they next run.
        /// </summary>
        public MaskList entitiesBitMask;
        public MaskList EntitiesBitMask
        {
            get { return entitiesBitMask; }
        }

        public LinkedList<int> EmptyEntitiesIndexes = new LinkedList<int>();
        public List<int> RecacheIndexes = new List<int>();
        public bool Recache;

        /// <summary>
        /// Indexes whose activation or deactivation waits for the end of the frame.
        /// </summary>
        public ReuseList<int> EntitiesToActivate = new ReuseList<int>(256, 256);
        public ReuseList<int> EntitiesToDeactivate = new ReuseList<int>(256, 256);

        private readonly SortedSet<int> activeEntities = new SortedSet<int>();
        private readonly Dictionary<string, int> lookup = new Dictionary<string, int>();

        public IEnumerable<int> ActiveEntities
        {
            get { return new List<int>(activeEntities); }
        }

        /// <summary>
        /// The player's entity, -1 while there is none.
        /// </summary>
        public int PlayerIndex { get; set; } = -1;

        public static int CreateResourceID(string name, string type = "prefab")
        {
            return ResourceObject.GetIDByNameAndType(name, type, "EN");
        }

        /// <summary>
        /// The index in a game object name of the form "name%index", or -1.
        /// </summary>
        public static int GetIndexByName(string goName)
        {
            int index;
            int separator = goName != null ? goName.LastIndexOf('%') : -1;
            return separator >= 0 && int.TryParse(goName.Substring(separator + 1), out index) ? index : -1;
        }

        public int GetIndex(string key)
        {
            int index;
            return key != null && lookup.TryGetValue(key, out index) ? index : -1;
        }

        public void SetIndex(string key, int entityIndex)
        {
            lookup[key] = entityIndex;
        }

        public bool EntityHasComponent(int entityIndex, Type componentType)
        {
            return entitiesBitMask[entityIndex].IsIncludeAll(new BitArrayMask(ComponentsBitManager.TotalBytesCount, ComponentsBitManager.GetBitMaskFor(componentType)));
        }

        /// <summary>
        /// True for an activated entity; with checkGameObject, its game object must be active too.
        /// </summary>
        public bool IsEntityActive(int entityIndex, bool checkGameObject = false)
        {
            if (!activeEntities.Contains(entityIndex))
                return false;
            if (!checkGameObject)
                return true;
            var go = ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex].gameObject;
            return go == null || go.activeInHierarchy;
        }

        /// <summary>
        /// Active, and not waiting to be deactivated at the end of the frame.
        /// </summary>
        public bool IsEntityActiveStrict(int entityIndex)
        {
            return IsEntityActive(entityIndex) && !EntitiesToDeactivate.Contains(entityIndex);
        }

        /// <summary>
        /// Now, or with immediate false at the end of the frame: marks the entity active, puts its
        /// game object back in the world's container and, unless its AutoActivate is off, turns it
        /// on, and tells its systems. An index below 0 is no entity and activates nothing.
        /// </summary>
        public void ActivateEntity(int entityIndex, bool immediate = true)
        {
            if (entityIndex < 0)
                return;
            EntitiesToDeactivate.Remove(entityIndex);
            if (!immediate)
            {
                if (!EntitiesToActivate.Contains(entityIndex))
                    EntitiesToActivate.Add(entityIndex);
                return;
            }
            activeEntities.Add(entityIndex);
            var go = ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex];
            if (go.gameObject != null)
            {
                go.transform.parent = Container.transform;
                if (go.AutoActivate)
                    go.gameObject.SetActive(true);
            }
            if (SystemManager.Systems != null)
                foreach (var system in SystemManager.Systems)
                    if (entitiesBitMask[entityIndex].IsIncludeAll(system.SystemBitMask))
                        system.ActivateEntity(entityIndex);
        }

        /// <summary>
        /// Now, or with immediate false at the end of the frame: the systems are told, the game
        /// object is turned off and a pooled entity goes back to its pool.
        /// </summary>
        public void DeactivateEntity(int entityIndex, bool immediate = false)
        {
            EntitiesToActivate.Remove(entityIndex);
            if (!immediate)
            {
                if (!EntitiesToDeactivate.Contains(entityIndex))
                    EntitiesToDeactivate.Add(entityIndex);
                return;
            }
            activeEntities.Remove(entityIndex);
            entityWorldFactory.OnDeactivateEntity(entityIndex);
            var go = ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex].gameObject;
            if (go != null)
                go.SetActive(false);
            if (EntityPool.IsEntityBusy(entityIndex))
                EntityPool.ReleaseEntity(entityIndex);
        }

        /// <summary>
        /// The entity's systems are told, its game object destroyed, its components reset, its
        /// mask emptied and its index freed for reuse.
        /// </summary>
        public void RemoveEntity(int entityIndex)
        {
            var go = ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex].gameObject;
            entityWorldFactory.OnRemoveEntity(entityIndex);
            activeEntities.Remove(entityIndex);
            EntitiesToActivate.Remove(entityIndex);
            EntitiesToDeactivate.Remove(entityIndex);
            if (go != null)
                UnityEngine.Object.Destroy(go);
            ComponentsManager.ResetComponents(entityIndex);
            entitiesBitMask[entityIndex] = new BitArrayMask(ComponentsBitManager.TotalBytesCount);
            EmptyEntitiesIndexes.AddLast(entityIndex);
        }

        public int[] CreateEntity(EntitySL entitySL)
        {
            return entityWorldFactory.CreateEntity(entitySL);
        }

        /// <summary>
        /// Creates entities after the world is built: each is set up, placed in the container,
        /// and the factory is told.
        /// </summary>
        public int[] CreateEntityOnTheRun(EntitySL entitySL, bool poolable = true)
        {
            int[] indexes = entityWorldFactory.CreateEntity(entitySL);
            CompleteNewEntities(indexes, poolable);
            return indexes;
        }

        public IEnumerator CreateEntityOnTheRunAsync(EntitySL entitySL, bool poolable = true)
        {
            int[] indexes = null;
            IEnumerator creation = entityWorldFactory.CreateEntityAsync(entitySL);
            while (creation.MoveNext())
            {
                indexes = creation.Current as int[];
                if (indexes == null)
                    yield return creation.Current;
            }
            CompleteNewEntities(indexes, poolable);
            yield return null;
        }

        private void CompleteNewEntities(int[] indexes, bool poolable)
        {
            var goComponents = ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            foreach (int index in indexes)
            {
                entityWorldFactory.OnSetupEntity(index);
                var transform = goComponents[index].transform;
                if (transform != null && transform.parent == null)
                    transform.parent = Container.transform;
            }
            entityWorldFactory.OnNewEntitiesInitialized(poolable);
            entityWorldFactory.OnNewEntitiesComplete();
        }

        public int[] CreateEntitiesFromSave(EntitiesSL entities)
        {
            return entityWorldFactory.CreateEntitiesFromSave(entities);
        }

        /// <summary>
        /// Recaches the systems when masks changed, then runs the systems of that loop. The end of
        /// LateUpdate carries out the activations and deactivations that waited.
        /// </summary>
        public void Update()
        {
            Process(GameLoopType.Update);
        }

        public void LateUpdate()
        {
            Process(GameLoopType.LateUpdate);
            while (EntitiesToActivate.Total > 0)
            {
                int entityIndex = EntitiesToActivate.InnerList[0];
                EntitiesToActivate.RemoveIndexAt(0);
                ActivateEntity(entityIndex, true);
            }
            while (EntitiesToDeactivate.Total > 0)
            {
                int entityIndex = EntitiesToDeactivate.InnerList[0];
                EntitiesToDeactivate.RemoveIndexAt(0);
                DeactivateEntity(entityIndex, true);
            }
        }

        public void FixedUpdate()
        {
            Process(GameLoopType.FixedUpdate);
        }

        private void Process(GameLoopType loopType)
        {
            if (Recache)
            {
                Recache = false;
                var indexes = RecacheIndexes.ToArray();
                RecacheIndexes.Clear();
                SystemManager.Recache(indexes);
            }
            SystemManager.Process(loopType);
        }

        /// <summary>
        /// Removes every entity, pooled ones first, and empties the world. It may be run without
        /// frames passing.
        /// </summary>
        public IEnumerator ClearWorld()
        {
            IEnumerator clearing = EntityPool.ClearPool();
            while (clearing.MoveNext())
                yield return clearing.Current;
            for (int i = 0; i < entitiesBitMask.Count; i++)
                if (!EmptyEntitiesIndexes.Contains(i))
                    RemoveEntity(i);
            entitiesBitMask.Clear();
            EmptyEntitiesIndexes.Clear();
            RecacheIndexes.Clear();
            Recache = false;
            EntitiesToActivate.ClearIndexes();
            EntitiesToDeactivate.ClearIndexes();
            activeEntities.Clear();
            lookup.Clear();
            PlayerIndex = -1;
            IsComplete = false;
            if (SystemManager.Systems != null)
                foreach (var system in SystemManager.Systems)
                    system.ClearCache();
        }

        public void DestroyContainer()
        {
            UnityEngine.Object.Destroy(container);
        }

        /// <summary>
        /// The masks by entity index; setting a mask marks the index for recache.
        /// </summary>
        public class MaskList : Collection<BitArrayMask>
        {
            private readonly EntityWorld world;

            public MaskList(EntityWorld world)
            {
                this.world = world;
            }

            protected override void InsertItem(int index, BitArrayMask item)
            {
                base.InsertItem(index, item);
                world.MarkForRecache(index);
            }

            protected override void SetItem(int index, BitArrayMask item)
            {
                base.SetItem(index, item);
                world.MarkForRecache(index);
            }
        }

        private void MarkForRecache(int entityIndex)
        {
            Recache = true;
            RecacheIndexes.Add(entityIndex);
        }
    }
}
