/*
 * Exposes a read-only Delay as a float for delay actions.
 */
namespace com.lordazo.DRAROLOR.Utils.Actions.Interval
{
    public interface IDelayAction
    {
        float Delay { get; }
    }
}
