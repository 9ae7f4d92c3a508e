using UnityEngine;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Game object activator.
    /// This is component to activate or deactivate some
    /// prefabs of the trigger enter.
    /// </summary>
    public class GameObjectActivator : MonoBehaviour
    {
        /// <summary>
        /// The list to activate.
        /// </summary>
        public GameObject[] listToActivate;

        /// <summary>
        /// The list to deactivate.
        /// </summary>
        public GameObject[] listToDeactivate;

        /// <summary>
        /// This methos called on Awake.
        /// </summary>
        public void Awake()
        {
            // Activation targets start hidden, so the trigger is what first shows them.
            foreach (GameObject go in listToActivate)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// This method called on trigger enter.
        /// </summary>
        /// <param name="collider">Collider.</param>
        void OnTriggerEnter(Collider collider)
        {
            // Any collider fires this, and activation happens before deactivation, so an object in
            // both lists ends up inactive.
            foreach (GameObject go in listToActivate)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in listToDeactivate)
            {
                go.SetActive(false);
            }
            // Disabling self makes the trigger fire only once.
            gameObject.SetActive(false);
        }
    }
}
