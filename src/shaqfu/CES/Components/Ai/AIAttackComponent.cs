/*
 * Stores an attack AI's live-drop attack limit and busy flag.
 */
namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public struct AIAttackComponent
    {
        public int maxLiveDropAttack;
        public bool IsBusy { get; set; }
    }
}
