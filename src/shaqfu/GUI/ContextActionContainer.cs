/*
 * Shows the label for one context action and switches its look whenever the input source changes.
 * SetAction stores the action name and renders it at once; while the component is enabled it is
 * subscribed to InputManager's input-source event, which renders the same name again. On Xbox, on
 * PlayStation, or on PC with a gamepad, the label uses a large glyph font and the "Back" and
 * "Button" children are hidden; otherwise it uses the text font and the children are shown. The
 * fonts array is loaded once and shared by all instances.
 */
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Core;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    public class ContextActionContainer : MonoBehaviour
    {
        /// <summary>
        /// Filled on first access by the fonts getter. Index 0 is used for keyboard display, 1 for
        /// Xbox and PC gamepad, 2 for PlayStation.
        /// </summary>
        private static Font[] _fonts = null;
        public static Font[] fonts
        {
            get
            {
                if (_fonts == null)
                {
                    _fonts = new Font[]
                    {
                        ResourceManager.LoadUnityResource("GUI/Fonts/TTSupermolot-Black", typeof(Font)) as Font,
                        ResourceManager.LoadUnityResource("GUI/Fonts/XboxOneFont", typeof(Font)) as Font,
                        ResourceManager.LoadUnityResource("GUI/Fonts/PS4Font", typeof(Font)) as Font,
                    };
                }

                return _fonts;
            }
        }

        [SerializeField]
        private Text Label;

        /// <summary>
        /// Slot 0 holds the "Back" child and slot 1 the "Button" child. Either slot stays null if
        /// that child is missing, so every use checks for null.
        /// </summary>
        private GameObject[] _toHide;

        private string _actionName;

        public RectTransform RectTransform { get; private set; }

        public Image BackImage { get; private set; }

        public int EntityIndex { get; set; }

        public void Awake()
        {
            RectTransform = this.transform as RectTransform;
            BackImage = GetComponent<Image>();
            // Sized 2 to match the two child lookups below.
            _toHide = new GameObject[2];

            var child = this.transform.FindChild("Back");
            if (null != child)
            {
                _toHide[0] = child.gameObject;
            }

            child = this.transform.FindChild("Button");
            if (null != child)
            {
                _toHide[1] = child.gameObject;
            }
            // Lets the text extend past the label's height, so the 160-size glyph font is not
            // clipped vertically.
            Label.verticalOverflow = VerticalWrapMode.Overflow;
        }

        public void SetAction(string actionName)
        {
            _actionName = actionName;
            // Renders right away with the current source, so the label does not wait for the next
            // input-source change.
            OnChangeInputSource(InputManager.Instance.currentInputSource);
        }

        public void OnEnable()
        {
            // Subscribed only while enabled. OnDisable removes the handler, so an inactive pooled
            // container stops reacting.
            InputManager.Instance.OnChangeInputSource += OnChangeInputSource;
        }

        public void OnDisable()
        {
            InputManager.Instance.OnChangeInputSource -= OnChangeInputSource;
        }

        private void OnChangeInputSource(INPUT_SOURCE inputSource)
        {
            // Until SetAction has been called there is nothing to render, so input-source changes
            // are ignored.
            if (string.IsNullOrEmpty(_actionName))
            {
                return;
            }

            Label.text = ShaqFuGame.Instance.GetActionName(_actionName);
            // Consoles always get glyphs. PC gets them only while the source is GAMEPAD.
            if ((ShaqFuGame.Instance.currentPlatform == PLATFORM.XBOX) ||
                (ShaqFuGame.Instance.currentPlatform == PLATFORM.PLAY_STATION) ||
                ((ShaqFuGame.Instance.currentPlatform == PLATFORM.PC) && (inputSource == INPUT_SOURCE.GAMEPAD)))
            {
                // PlayStation uses index 2; Xbox and PC gamepad use index 1.
                Label.font = fonts[ShaqFuGame.Instance.currentPlatform == PLATFORM.PLAY_STATION ? 2 : 1];
                Label.fontSize = 160;
                if (null != _toHide[0])
                {
                    _toHide[0].SetActive(false);
                }
                if (null != _toHide[1])
                {
                    _toHide[1].SetActive(false);
                }
                // Spacing in the parent's horizontal layout drops to 0 while the children are
                // hidden, and the other branch restores it to 38. The container must have a
                // parent.
                var hor = this.RectTransform.parent.GetComponent<HorizontalLayoutGroup>();
                if (null != hor)
                {
                    hor.spacing = 0;
                }
            }
            else
            {
                Label.font = fonts[0];
                Label.fontSize = 50;
                if (null != _toHide[0])
                {
                    _toHide[0].SetActive(true);
                }
                if (null != _toHide[1])
                {
                    _toHide[1].SetActive(true);
                }
                var hor = this.RectTransform.parent.GetComponent<HorizontalLayoutGroup>();
                if (null != hor)
                {
                    hor.spacing = 38;
                }
            }
        }
    }
}
