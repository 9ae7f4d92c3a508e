/*
 * Teleport attack settings: animator event name, distance, target Z and a custom position string.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public struct TeleportAttackComponent
    {
        public string animatorEvent;
        public float distance;
        public float targetZ;
        public string customPosition;
    }
}
