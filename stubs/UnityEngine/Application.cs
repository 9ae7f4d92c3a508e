// Stand-in for UnityEngine.Application and RuntimePlatform: paths from the program's output folder, a Linux player.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer = 13, PS4 = 25
    }

    public static class Application
    {
        /// <summary>Set by Quit(); the Player stops when it sees it.</summary>
        public static bool QuitRequested;

        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.GetFullPath("./persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>Unity's default bundle version.</summary>
        public static string version => "1.0";
        public static bool isEditor => false;
        public static bool isConsolePlatform => false;
        public static void Quit() { QuitRequested = true; }
    }
}
