/*
 * Ranged-attack settings for an actor. ApplyDefault copies the configured shortDistance into the
 * runtime ShortDistance property, so the property starts from the configured value and the field
 * keeps it.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public struct AIActorRangedComponent : IDefaultValueComponent
    {
        public float distance;
        public float shortDistance;
        public float shortDistanceStep;
        public int kickCount;
        public float activationDistance;
        public bool IsBusy { get; set; }

        public float ShortDistance { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            ShortDistance = shortDistance;
        }
    }
}
