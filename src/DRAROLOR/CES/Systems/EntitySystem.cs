/*
 * Builds a mask from the system's component types and keeps a sorted cache of the entity indexes
 * whose world mask includes that mask. The world joins through SetEntityWorld, which registers the
 * types and calls Begin. Recache then adds or drops indexes as their masks change and copies the
 * list to an array. Process calls Begin, walks that array through ProcessEntities, then calls End.
 * The other virtual hooks are empty, for subclasses to fill.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Utils.Collections;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// Processes, each frame, the entities whose mask includes every component type of the
    /// system. The cache holds those entities, active or not, in ascending index order.
    /// </summary>
    public class EntitySystem : IEntitySystem
    {
        protected EntityWorld entityWorld;
        protected List<int> CachedEntities = new List<int>();
        /// <summary>
        /// An array copy of CachedEntities that processing walks; Recache and ClearCache rebuild it
        /// together with cachedTotal.
        /// </summary>
        protected int[] cachedIndexes = new int[0];
        protected int cachedTotal;

        private readonly Type[] componentTypes;

        public EntitySystem(params Type[] types)
        {
            componentTypes = types;
            // Starts from an all-zero mask of the manager's byte size and ORs in the bit of each
            // type, one type at a time.
            SystemBitMask = new BitArrayMask(ComponentsBitManager.TotalBytesCount);
            foreach (var type in types)
                SystemBitMask = SystemBitMask.Or(new BitArrayMask(ComponentsBitManager.TotalBytesCount, ComponentsBitManager.GetBitMaskFor(type)));
        }

        public BitArrayMask SystemBitMask { get; private set; }

        public GameLoopType LoopType { get; set; } = GameLoopType.Update;

        /// <summary>
        /// Joins the system to its world: its component types get their maps, and Begin fetches
        /// them, so that the entity hooks can run before the first frame.
        /// </summary>
        public void SetEntityWorld(EntityWorld world)
        {
            entityWorld = world;
            foreach (var type in componentTypes)
                world.ComponentsManager.AddComponentType(type);
            Begin();
        }

        public virtual bool CheckProcessing()
        {
            return true;
        }

        public void Process()
        {
            // Begin runs again before each frame's pass, as well as once from SetEntityWorld.
            Begin();
            ProcessEntities(entityWorld.EntitiesBitMask.Count);
            End();
        }

        public bool Interests(int entityIndex)
        {
            return entityWorld.EntitiesBitMask[entityIndex].IsIncludeAll(SystemBitMask);
        }

        /// <summary>
        /// Adds or drops each index as its mask now matches or not.
        /// </summary>
        public void Recache(IEnumerable<int> indexes)
        {
            foreach (int index in indexes)
            {
                // BinarySearch gives the position if the index is present, and otherwise the
                // complement of where it belongs: searching 7 in [2, 5, 9] returns ~2 = -3, and
                // Insert(~(-3)) puts 7 at position 2, keeping the list sorted.
                int position = CachedEntities.BinarySearch(index);
                // An index at or beyond the world's mask count counts as not matching, so it is
                // dropped and never read out of range.
                if (index < entityWorld.EntitiesBitMask.Count && Interests(index))
                {
                    if (position < 0)
                        CachedEntities.Insert(~position, index);
                }
                else if (position >= 0)
                {
                    CachedEntities.RemoveAt(position);
                }
            }
            cachedIndexes = CachedEntities.ToArray();
            cachedTotal = cachedIndexes.Length;
        }

        public void ClearCache()
        {
            CachedEntities.Clear();
            cachedIndexes = new int[0];
            cachedTotal = 0;
        }

        protected bool HasComponent(int entityIndex, Type componentType)
        {
            return entityWorld.EntityHasComponent(entityIndex, componentType);
        }

        protected virtual void Begin()
        {
        }

        protected virtual void End()
        {
        }

        public virtual void ProcessEntities(int entitiesCount)
        {
            // Walks the cached indexes in ascending order, inactive ones included; subclasses that
            // care about activity check it themselves, as AutoDestroySystem does.
            for (int i = 0; i < cachedTotal; i++)
                ProcessEntity(cachedIndexes[i]);
        }

        public virtual void ProcessEntity(int entityIndex)
        {
        }

        public virtual void InitializeEntity(int entityIndex, EntitySL entitySL)
        {
        }

        public virtual void SetupEntity(int entityIndex)
        {
        }

        public virtual void SaveEntity(int entityIndex)
        {
        }

        public virtual void ActivateEntity(int entityIndex)
        {
        }

        public virtual void DeactivateEntity(int entityIndex)
        {
        }

        public virtual void RemoveEntity(int entityIndex)
        {
        }
    }
}
