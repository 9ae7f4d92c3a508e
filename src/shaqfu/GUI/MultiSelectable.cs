using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Makes a control built of several selectables (a switcher with its arrows, a tab) interactable
    /// or not as one.
    /// </summary>
    public class MultiSelectable : MonoBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set
            {
                _interactable = value;
                foreach (var selectable in GetComponentsInChildren<Selectable>(true))
                {
                    selectable.interactable = value;
                }
            }
        }
    }
}
