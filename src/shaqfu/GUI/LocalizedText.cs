using com.lordazo.shaqfu.Core;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Fills the Text beside it with the localized text of Key, a plain key or a text with {KEY}
    /// parts, for the current platform; it follows language changes while enabled.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField]
        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public void OnEnable()
        {
            SetText();
            Localization.OnChangeLanguage += SetText;
        }

        public void OnDisable()
        {
            Localization.OnChangeLanguage -= SetText;
        }

        public void SetText()
        {
            GetComponent<Text>().text = Localization.Substitute(Localization.GetValue(_key), ShaqFuGame.Instance.currentPlatform);
        }
    }
}
