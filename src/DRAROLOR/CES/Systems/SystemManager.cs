using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Core;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// The systems of a world, run in the order they were added.
    /// </summary>
    public class SystemManager
    {
        private readonly EntityWorld entityWorld;

        public SystemManager(EntityWorld world)
        {
            entityWorld = world;
        }

        /// <summary>
        /// Null until a system is added.
        /// </summary>
        public EntitySystem[] Systems { get; private set; }

        public void AddSystem(EntitySystem system)
        {
            var systems = new List<EntitySystem>(Systems ?? new EntitySystem[0]);
            systems.Add(system);
            Systems = systems.ToArray();
            system.SetEntityWorld(entityWorld);
            var all = new int[entityWorld.EntitiesBitMask.Count];
            for (int i = 0; i < all.Length; i++)
                all[i] = i;
            system.Recache(all);
        }

        public void Recache(IEnumerable<int> indexes)
        {
            if (Systems != null)
                foreach (var system in Systems)
                    system.Recache(indexes);
        }

        /// <summary>
        /// Runs, in this loop, every system whose CheckProcessing allows it.
        /// </summary>
        public void Process(GameLoopType loopType)
        {
            if (Systems == null)
                return;
            foreach (var system in Systems)
                if ((system.LoopType & loopType) != 0 && system.CheckProcessing())
                    system.Process();
        }
    }
}
