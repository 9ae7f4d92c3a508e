/*
 * Holds a configured respawn time alongside a separate, settable Timer value.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct RespawnComponent
    {
        public float time;

        public float Timer { get; set; }
    }
}
