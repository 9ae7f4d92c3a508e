/*
 * Holds an actor's attack distance, kick counts and busy flag; no logic.
 */
namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public struct AIActorAttackComponent
    {
        public float distance;
        public int jumpKickCount;
        public int specKickCount;
        public bool IsBusy { get; set; }
    }
}
