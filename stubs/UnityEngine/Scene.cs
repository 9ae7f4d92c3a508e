// Stand-in for UnityEngine.SceneManagement: scenes have no content here; loading one records its name as the active scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        private static string active = "";

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) { if (mode == LoadSceneMode.Single) active = sceneName; }
        /// <summary>Done at once.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }
        internal static void Reset() { active = ""; }
    }
}
