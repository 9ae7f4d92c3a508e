using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Core
{
    /// <summary>
    /// Base of the managers that the main scene holds. On Start the manager's object is kept
    /// across scene loads, so a manager outlives the level scenes it loads and unloads, and its
    /// coroutines go on running.
    /// </summary>
    public class BaseManager : MonoBehaviour
    {
        public virtual void Start()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
