/*
 * Parameter kinds; Unknown is zero, so an unset value reads Unknown.
 */
namespace com.lordazo.DRAROLOR.Core
{
    public enum ParamTypes
    {
        Unknown = 0,
        Instant = 1,
    }
}
