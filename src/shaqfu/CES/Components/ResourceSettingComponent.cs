/*
 * Holds a resource name, a single flag, and grounded settings as both a raw string and a nullable
 * bool.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ResourceSettingComponent
    {
        public string resourceName;
        public string isGrounded;
        public bool single;

        public bool? IsGrounded { get; set; }
    }
}
