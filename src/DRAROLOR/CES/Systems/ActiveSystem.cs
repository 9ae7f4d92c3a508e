/*
 * Keeps its own list of the entities that were activated and, each frame, processes only those,
 * dropping any that the world no longer reports active.
 */
using System;
using com.lordazo.shaqfu.Utils.Collections;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// Processes only its entities that were activated; an entity leaves the list once it is no
    /// longer active.
    /// </summary>
    public class ActiveSystem : EntitySystem
    {
        protected ReuseList<int> ActiveEntities = new ReuseList<int>(64, 64);

        public ActiveSystem(params Type[] types) : base(types)
        {
        }

        public override void ActivateEntity(int entityIndex)
        {
            base.ActivateEntity(entityIndex);
            // The Contains check stops an entity that is activated twice from being processed
            // twice in one frame.
            if (!ActiveEntities.Contains(entityIndex))
                ActiveEntities.Add(entityIndex);
        }

        public override void ProcessEntities(int entitiesCount)
        {
            // Ignores entitiesCount and the base cache, so only entities passed to ActivateEntity
            // are processed.
            ProcessActiveOnly();
        }

        public virtual void ProcessActiveOnly()
        {
            // Walks from the end, so removing slot i leaves every slot still to be visited where
            // it was.
            for (int i = ActiveEntities.Total - 1; i >= 0; i--)
            {
                int entityIndex = ActiveEntities.InnerList[i];
                if (!entityWorld.IsEntityActive(entityIndex, true))
                    ActiveEntities.RemoveIndexAt(i);
                else
                    ProcessEntity(entityIndex);
            }
        }
    }
}
