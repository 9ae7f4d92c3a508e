/*
 * Platform flags; PC|XBOX|PLAY_STATION = 7 selects all three.
 */
using System;

namespace com.lordazo.shaqfu.Core
{
    [Flags]
    public enum PLATFORM
    {
        PC = 1 << 0,
        XBOX = 1 << 1,
        PLAY_STATION = 1 << 2,
    }
}
