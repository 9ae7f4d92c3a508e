/*
 * Records the one finisher zone an entity is in, using -1 for none. A newer zone overwrites the
 * old one.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct FinisherCollectorComponent : IDefaultValueComponent, IResetableComponent
    {
        public int FinisherZone { get; set; }

        public void AddFinisherZoneIndex(int index)
        {
            FinisherZone = index;
        }

        /// <summary>
        /// The zone is cleared only when the index matches. Leaving a zone the entity has already
        /// replaced therefore keeps the newer one.
        /// </summary>
        public void RemoveFinisherZoneIndex(int index)
        {
            if (index == FinisherZone)
            {
                FinisherZone = -1;
            }
        }

        public void Reset()
        {
            FinisherZone = -1;
        }

        public void ApplyDefault(int entityIndex = -1)
        {
            FinisherZone = -1;
        }
    }
}
