using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Disable image.
    /// This class needs for correct fade in & fade out
    /// of level images anonses.
    /// 
    /// Image are singleton on scene s they need to controll their
    /// visibility by them self.
    /// </summary>
    public class DisableImage : MonoBehaviour
    {
        /// <summary>
        /// The _image.
        /// </summary>
        private Image _image;
        
        /// <summary>
        /// Awake this instance.
        /// </summary>
        public void Awake()
        {
            // The Image must be on this object, or OnDisable throws.
            _image = GetComponent<Image>();
        }
        
        /// <summary>
        /// Raises the disable event.
        /// </summary>
        public void OnDisable()
        {
            // The image is hidden whenever the object is disabled, so it starts hidden the next
            // time the object is enabled.
            _image.enabled = false;
        }
    }
}
