namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Result of one dance input, as the "Result" animator parameter of the dance track.
    /// </summary>
    public enum DanceResult
    {
        MISS = 0,
        NORMAL = 1,
        PERFECT = 2,
    }
}
