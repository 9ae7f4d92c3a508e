/*
 * Keeps the selection and the thin-outline choice in two flags and redraws both outlines from them
 * on every change, so at most one outline shows and none shows while the entry is unselected;
 * opened drives only the lock.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Entry of the bestiary list: an icon, a lock while the entry is closed, and an outline
    /// (thin or thick) while selected. Selecting it raises onSelect.
    /// </summary>
    public class BestiaryButton : Selectable
    {
        public RawImage Icon;
        public GameObject Lock;
        public GameObject Outline;
        public GameObject ThinOutline;

        public UnityEvent onSelect = new UnityEvent();

        private bool _opened;
        private bool _showThinOutline;
        private bool _selected;

        public bool opened
        {
            get { return _opened; }
            set
            {
                _opened = value;
                Lock.SetActive(!value);
            }
        }

        public bool showThinOutline
        {
            set
            {
                _showThinOutline = value;
                // Applied at once, so changing the outline style while the entry is selected swaps
                // the visible outline immediately.
                UpdateOutline();
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            _selected = true;
            // The outline is updated before onSelect runs, so listeners find the entry already
            // highlighted.
            UpdateOutline();
            onSelect.Invoke();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            _selected = false;
            UpdateOutline();
        }

        private void UpdateOutline()
        {
            Outline.SetActive(_selected && !_showThinOutline);
            ThinOutline.SetActive(_selected && _showThinOutline);
        }
    }
}
