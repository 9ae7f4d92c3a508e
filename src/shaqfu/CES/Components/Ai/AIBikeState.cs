/*
 * States of a bike AI; None, value zero, is the default.
 */
namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public enum AIBikeState
    {
        None,
        Spawn,
        Move,
        WaitChangeLine,
        Dead
    }
}
