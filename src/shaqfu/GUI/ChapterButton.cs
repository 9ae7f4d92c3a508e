using com.lordazo.shaqfu.Core;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// One chapter of the older chapter layout: a picture and a name on a button.
    /// </summary>
    public class ChapterButton : MonoBehaviour
    {
        public Button button;
        public RawImage Icon;
        public Text Caption;

        /// <summary>
        /// Shows the chapter at place index of its container.
        /// </summary>
        public void Setup(Texture icon, string name, int index)
        {
            Icon.texture = icon;
            Caption.text = Localization.Substitute(name);
            transform.SetSiblingIndex(index);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
