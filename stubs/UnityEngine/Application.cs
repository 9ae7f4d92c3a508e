// Stand-in for UnityEngine.Application and RuntimePlatform: paths from the program's output folder, a Linux player.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, Stadia = 34, PS5 = 38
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
