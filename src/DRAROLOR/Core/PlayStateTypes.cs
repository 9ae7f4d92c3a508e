/*
 * Serializable ulong flags for play states, one bit each from bit 1 to bit 14; value zero has no
 * name, so default(PlayStateTypes) matches no state. Combined: WIN|GAMEOVER = 128 + 32 = 160.
 */
using System;

namespace com.lordazo.DRAROLOR.Core
{
    [Serializable,Flags]
    public enum PlayStateTypes : ulong
    {
        UNKNOWN         = 1 << 1,
        START           = 1 << 2,
        PLAY            = 1 << 3,

        PAUSE           = 1 << 4,

        GAMEOVER        = 1 << 5,
        LOSE            = 1 << 6,
        WIN             = 1 << 7,

        EXIT            = 1 << 8,
        ESCAPE          = 1 << 9,

        CUTSCENE        = 1 << 10,

        NEW             = 1 << 11,
       
        ENEMY_ESCAPE    = 1 << 12,
        ENEMY_SURRENDER = 1 << 13,
        ENEMY_SURRENDERED = 1 << 14,
    }
}
