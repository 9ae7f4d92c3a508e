/*
 * Displays one checkpoint entry and turns pointer events into a frame highlight and the OnClick
 * callback. Setup fills icon and name, then applies the lock state. A non-null material means
 * locked. The selected flag set by Select and Deselect lets pointer-exit keep the frame of a
 * selected item lit.
 */
using com.lordazo.shaqfu.platform;
using UnityEngine.EventSystems;

namespace com.lordazo.shaqfu.GUI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CheckpointItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public RawImage Icon;
        public Image Lock;
        public Text Name;
        public Image Frame;
        
        public System.Action OnClick;

        private bool _selected;

        public bool interactable = true;

        public void Setup(Texture Icon, string Name, Material material)
        {
            this.Icon.texture = Icon;
            this.Name.text = Name;

            SetLocked(material);
        }

        /// <summary>
        /// A null material unlocks: the name shows, the lock hides and the icon is drawn white.
        /// </summary>
        public void SetLocked(Material material)
        {
            Lock.gameObject.SetActive(material != null);
            Name.gameObject.SetActive(material == null);
            
            Icon.material = material;
            Icon.color = material != null ? new Color(0.299f, 0.587f, 0.114f, 1) : Color.white;
        }

        public void Select()
        {
            Name.color = Color.white;
            Frame.color = Color.white;
            _selected = true;
        }

        public void Deselect()
        {
            // A deselected name is drawn at half opacity.
            Name.color = new Color(1, 1, 1, 0.5f);
            Frame.color = Color.clear;
            _selected = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if(interactable)
                Frame.color = Color.white;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // A selected item keeps its white frame when the pointer leaves.
            if(interactable && !_selected)
                Frame.color = Color.clear;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks do nothing when not interactable or no handler is assigned.
            if(interactable && OnClick != null)
                OnClick();
        }
    }
}
