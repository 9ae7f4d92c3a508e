/*
 * String constants naming two profile parameters.
 */
using com.lordazo.DRAROLOR;

namespace com.lordazo.DRAROLOR.Core
{
    public class ProfileParam
    {
        public const string BuildVersion = "BuildVersion";
        public const string isRetina = "isRetina";
    }
}
