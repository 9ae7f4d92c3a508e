// Stand-in for UnityEngine.Screen, Resolution and QualitySettings: a 1920x1080 full-screen display with a few resolutions; the settings keep their values.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1366, height = 768 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
        internal static void Reset() => SetResolution(1920, 1080, true);
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The level is ignored here and nothing changes. In Unity this switches the active quality
        /// level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
        public static int masterTextureLimit { get; set; }
        public static int vSyncCount { get; set; } = 1;
        internal static void Reset() { masterTextureLimit = 0; vSyncCount = 1; }
    }
}
