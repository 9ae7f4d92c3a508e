/*
 * Log level flags; All is Info|Warning|Error = 2+4+8 = 14, leaving out None.
 */
using System;

namespace com.lordazo.DRAROLOR.Utils.Exceptions
{
    [Flags]
    public enum LogLevels
    {
        None = 1 << 0,
        Info = 1 << 1,
        Warning = 1 << 2,
        Error = 1 << 3,
        All = Info | Warning | Error
    }
}
