/*
 * A flag-only component whose IsCreated is set by ApplyDefault.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct EffectSpawnComponent : IDefaultValueComponent
    {
        public bool IsCreated { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            IsCreated = true;
        }
    }
}
