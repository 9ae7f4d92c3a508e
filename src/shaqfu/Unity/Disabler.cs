using UnityEngine;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Disabler.
    /// </summary>
    public class Disabler : MonoBehaviour
    {
        /// <summary>
        /// The list.
        /// </summary>
        public GameObject[] list;

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        public void OnEnable()
        {
            // A null entry in the list throws and stops the rest from being deactivated.
            foreach (var obj in list)
            {
                obj.SetActive(false);
            }
        }
    }
}
