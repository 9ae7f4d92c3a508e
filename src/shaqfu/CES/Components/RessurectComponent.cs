/*
 * Holds a lookup group name; applying defaults always marks the component dirty again.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct RessurectComponent : IDefaultValueComponent
    {
        public string lookupGroup;

        public bool IsDirty { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            IsDirty = true;
        }
    }
}
