/*
 * Pairs a mod name with an unsigned 32-bit sound id.
 */
using System;
namespace com.lordazo.shaqfu.CES.Structs
{
    public struct ModSoundStruct
    {
        public string modName;
        public UInt32 SoundId;
    }
}
