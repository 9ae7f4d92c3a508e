/*
 * Input device flags; KEYBOARD|GAMEPAD combines to 3 for both devices.
 */
using System;

namespace com.lordazo.DRAROLOR.RIS
{
    [Flags]
    public enum INPUT_SOURCE
    {
        KEYBOARD = 1 << 0,
        GAMEPAD = 1 << 1,
    }
}
