/*
 * Keeps reusable entities grouped by a string key, the description name, in per-key free lists, a
 * flat list of all free indexes, a busy index list and a map from each busy index to its key.
 * AddFreeEntities deactivates the new indexes and parents their game objects under a pool
 * container object. GetFreeEntity moves an index from free to busy and asks the world to create
 * another copy from the stored description once that key runs out, and ReleaseEntity moves it
 * back. ReleaseAllBusy and ClearPool are coroutines that spread their work over frames.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;

using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Core
{

    public class EntityPool
    {
        private EntityWorld entityWorld;
        /// <summary>
        /// The last description registered per key, used to create more copies when a key runs dry.
        /// </summary>
        private Dictionary<string, EntitySL> creators;
        private Dictionary<string, shaqfu.Utils.Collections.ReuseList<int>> freeEntities;
        /// <summary>
        /// All free indexes across every key, used for membership checks.
        /// </summary>
        private shaqfu.Utils.Collections.ReuseList<int> freeIndexes;
        /// <summary>
        /// Maps each busy index to its key, so a release can find the right free list.
        /// </summary>
        private Dictionary<int, string> busyEntities;
        private shaqfu.Utils.Collections.ReuseList<int> busyIndexes;

        /// <summary>
        /// Used as both constructor arguments of every ReuseList made here.
        /// </summary>
        private int ReuseMaxCapacity = 2048;
        public shaqfu.Utils.Collections.ReuseList<int> FreeIndexes
        {get { return freeIndexes; }}

        public shaqfu.Utils.Collections.ReuseList<int> BusyIndexes
        {get { return busyIndexes; }}

        private Transform poolContainer;

        public EntityPool(EntityWorld pEntityWorld)
        {
            entityWorld = pEntityWorld;
            creators = new Dictionary<string, EntitySL>();
            freeEntities = new Dictionary<string, shaqfu.Utils.Collections.ReuseList<int>>();
            busyEntities = new Dictionary<int, string>();
            freeIndexes = new shaqfu.Utils.Collections.ReuseList<int>(ReuseMaxCapacity, ReuseMaxCapacity);
            busyIndexes = new shaqfu.Utils.Collections.ReuseList<int>(ReuseMaxCapacity, ReuseMaxCapacity);
            if (null == poolContainer)
            {
                // Reuses a scene object named "EntityPool%" plus the world type if one exists,
                // otherwise creates one.
                poolContainer = GameObjectEx.Find<Transform>("EntityPool%" + entityWorld.CurrentEntityWorldType);
                if (null == poolContainer)
                {
                    poolContainer = new GameObject("EntityPool%" + entityWorld.CurrentEntityWorldType).transform;
                }
            }
        }

        /// <summary>
        /// Example: with 45000 items, work pauses at items 0, 20000 and 40000, each time after a
        /// full garbage collection, giving three yields.
        /// </summary>
        public const int CLEANING_STEP = 20000;

        public void AddFreeEntities(string mask, int[] indexes, EntitySL creatorSL)
        {
            if (!freeEntities.ContainsKey(mask))
            {
                freeEntities.Add(mask, new shaqfu.Utils.Collections.ReuseList<int>(ReuseMaxCapacity, ReuseMaxCapacity));
            }

            foreach (var index in indexes)
            {
                freeEntities[mask].Add(index);
                freeIndexes.Add(index);
                // Each added entity is deactivated as it joins the pool.
                entityWorld.DeactivateEntity(index, true);
            }

            if (!creators.ContainsKey(mask))
            {
                creators.Add(mask, creatorSL);
            }
            else
            {
                // A later registration for the same key replaces the stored description.
                creators[mask] = creatorSL;
            }
            PutFreeToContainer(indexes);

        }

        public bool HasFreeEntity(string mask)
        {
            if (!freeEntities.ContainsKey(mask))
                return false;
            return freeEntities[mask].Total > 0;
        }

        public int GetFreeEntity(string mask)
        {
            var index = -1;
            if (freeEntities.ContainsKey(mask))
            {
                if (freeEntities[mask].Total > 0)
                {
                    // Takes the newest free index for the key, so the last added is handed out
                    // first; -1 is returned when the key is unknown or its list is empty.
                    index = freeEntities[mask][freeEntities[mask].Total - 1];
                    if (!busyIndexes.Contains(index))
                    {
                        // Decrementing Total drops the taken index from the end of the key's list.
                        freeEntities[mask].Total--;
                        freeIndexes.Remove(index);

                        busyEntities.Add(index, mask);
                        busyIndexes.Add(index);

                    }

                    if (freeEntities[mask].Total <= 0)
                    {
                        // When this take empties the key, the world is asked to create another
                        // entity from the stored description.
                        entityWorld.CreateEntityOnTheRun(GetCreator(mask), true);

                    }
                }
                else
                {
                    entityWorld.CreateEntityOnTheRun(GetCreator(mask), true);
                }
            }
            return index;
        }

        public bool ReleaseEntity(int index)
        {
            // Returns false for an index that is not busy. A released entity is only moved back to
            // the free lists and its game object reparented under the pool container; it is not
            // deactivated here.
            if (busyIndexes.Contains(index))
            {
                if (!freeEntities.ContainsKey(busyEntities[index]))
                {
                    freeEntities.Add(busyEntities[index], new shaqfu.Utils.Collections.ReuseList<int>(ReuseMaxCapacity, ReuseMaxCapacity));
                }

                freeEntities[busyEntities[index]].Add(index);
                freeIndexes.Add(index);
                busyEntities.Remove(index);
                busyIndexes.Remove(index);

                GameObjectComponent goComponent = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[index];
                if (poolContainer != null && goComponent.transform != null)
                {
                    goComponent.transform.parent = poolContainer;

                }
                return true;

            }
            return false;
        }



        /// <summary>
        /// Update not currently working
        /// </summary>
        public void Update()
        {
        }

        public System.Collections.IEnumerator ReleaseAllBusy()
        {
            // Deactivates each busy entity but leaves the pool bookkeeping as it is.
            for (int i = 0; i < busyIndexes.Total; i++)
            {
                if (i % CLEANING_STEP == 0)
                {
                    GC.Collect();
                    yield return null;
                }

                entityWorld.DeactivateEntity(busyIndexes[i], true);
            }
        }

        public System.Collections.IEnumerator ClearPool()
        {

            // Removes every free entity and then every busy one from the world, and only after
            // both loops empties all pool lists, maps and stored descriptions.
            for (int i = 0; i < freeIndexes.Total; i++)
            {
                if (i % CLEANING_STEP == 0)
                {
                    GC.Collect();
                    yield return null;
                }

                entityWorld.RemoveEntity(freeIndexes[i]);
            }

            for (int i = 0; i < busyIndexes.Total; i++)
            {
                if (i % CLEANING_STEP == 0)
                {
                    GC.Collect();
                    yield return null;
                }

                entityWorld.RemoveEntity(busyIndexes[i]);
            }

            freeEntities.Clear();
            freeIndexes.ClearIndexes();
            busyIndexes.ClearIndexes();
            busyEntities.Clear();
            creators.Clear();
        }

        public bool IsEntityBusy(int index)
        {
            // Returns false rather than throwing if the list is absent.
            if (null == busyIndexes)
                return false;
            return busyIndexes.Contains(index);
        }

        public bool IsEntityFree(int index)
        {
            if (null == freeIndexes)
                return false;
            return freeIndexes.Contains(index);
        }

        /// <param name="indexesToPut">The indexes to put in the container, if null, use the deactivated entities</param>
        private void PutFreeToContainer(int[] indexesToPut = null)
        {
            int[] idxsToPut;
            int count = 0;
            if (indexesToPut == null)
            {
                // With no indexes given, the first Total entries of the world's pending
                // deactivation list are used.
                idxsToPut = entityWorld.EntitiesToDeactivate.InnerList;
                count = entityWorld.EntitiesToDeactivate.Total;
            }
            else
            {
                idxsToPut = indexesToPut;
                count = indexesToPut.Length;
            }
            var goComps = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            for (int i = 0; i < count; i++)
            {
                // Only indexes currently free are reparented; busy or unknown ones are skipped.
                if (freeIndexes.Contains(idxsToPut[i]))
                {
                    if (goComps[idxsToPut[i]].transform != null && poolContainer != null)
                    {
                        goComps[idxsToPut[i]].transform.parent = poolContainer;
                    }

                }
            }
        }

        private EntitySL GetCreator(string mask)
        {
            if (creators.ContainsKey(mask))
                return creators[mask];
            // Unknown keys give the default value for EntitySL.
            return default(EntitySL);
        }

    }
}
