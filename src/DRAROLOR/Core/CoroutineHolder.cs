using UnityEngine;

namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// Runs coroutines for code that is no MonoBehaviour. It is made on first use and kept across
    /// scenes.
    /// </summary>
    public class CoroutineHolder : MonoBehaviour
    {
        private static CoroutineHolder instance;

        public static CoroutineHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("CoroutineHolder");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<CoroutineHolder>();
                }
                return instance;
            }
        }
    }
}
