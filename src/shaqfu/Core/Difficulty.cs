namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The values of Profile.Difficulty, in the order of the difficulty switcher.
    /// </summary>
    public static class Difficulty
    {
        public const int Easy = 0;
        public const int Medium = 1;
        public const int Hard = 2;
    }
}
