/*
 * Sections of saved data; Unknown comes first, so it is the value zero.
 */
namespace com.lordazo.DRAROLOR.RMS
{
    public enum SaveSections
    {
        Unknown,
        Ship,
        Profile,
        Modifiers,
        Shops,
        Minings,
        RollResults,
        Event,
        EventAction,
        Sandbox,
        Galaxy,
        News
    }
}
