/*
 * Carries raycast settings in public fields and the outcome in properties: a hit flag, an Entities
 * list of ints, distance bounds and a layer number.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.Utils.Collections;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct RaycastComponent : IDefaultValueComponent
    {
        public string targetLayer;
        public float distance;
        public float radius;
        public float dy;
        public float dx;

        public bool WasHit { get; set; }
        public ReuseList<int> Entities { get; set; }
        public float DistanceMin { get; set; }
        public float DistanceMax { get; set; }

        public int TargetLayer { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            // The first call allocates the list; later calls keep it and only clear its indexes.
            if (Entities == null)
            {
                Entities = new ReuseList<int>(32, 32);
            }
            else
            {
                Entities.ClearIndexes();
            }

        }
    }
}
