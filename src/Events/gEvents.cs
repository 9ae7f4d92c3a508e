namespace Events
{
    /// <summary>
    /// Names of the events raised across the whole game.
    /// </summary>
    public static class gEvents
    {
        public const string OnPlatformStorageLoaded = "OnPlatformStorageLoaded";
    }
}
