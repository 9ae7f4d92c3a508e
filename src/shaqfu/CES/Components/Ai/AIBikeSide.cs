/*
 * Side for a bike AI; None, value zero, is the default.
 */
namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public enum AIBikeSide {
        None,
        Left,
        Right
    } 
}
