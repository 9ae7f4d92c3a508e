/*
 * Loop selection flags on a ulong; bits combine, e.g. Update|FixedUpdate = 5.
 */
using System;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    [Flags]
    public enum GameLoopType : ulong
    {
        Update = 1 << 0,
        LateUpdate = 1 << 1,
        FixedUpdate = 1 << 2,
    }

}
