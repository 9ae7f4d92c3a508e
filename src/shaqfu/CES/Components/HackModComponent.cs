/*
 * Holds a float value and a frame total, plus a flag set by ApplyDefault.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct HackModComponent : IDefaultValueComponent
    {
        public float CurrentFloatValue { get; set; }
        public float TotalFrames { get; set; }
        public string floatParamObserver;
        public bool IsCreated { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            IsCreated = true;
        }
    }
}
