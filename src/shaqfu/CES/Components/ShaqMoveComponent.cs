/*
 * Move style, forward or strafe, and when root motion applies: none, on ground, or always.
 */
using UnityEngine;
using com.lordazo.DRAROLOR.Utils.Vectors;

namespace com.lordazo.shaqfu.CES.Components
{
    public enum ShaqMoveTypeEnum
    {
        Forward,
        Strafe,
    }

    public enum ShaqRootMotionEnum
    {
        None,
        Ground,
        Always
    }
}
