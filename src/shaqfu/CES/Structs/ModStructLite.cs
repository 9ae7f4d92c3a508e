/*
 * Holds an IMod with the same three copies as DelayedModWrapper, minus Time and StartAfter.
 */
using com.lordazo.shaqfu.CES.Components.Mods;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Structs
{
    public struct ModStructLite
    {
        public IMod mod;
        public Vector3 VectorCopy;
        public string RotateTargetCopy;
        public float FloatValueCopy;
    }
}
