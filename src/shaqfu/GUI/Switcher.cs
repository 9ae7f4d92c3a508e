using com.lordazo.shaqfu.Core;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Picks one of a list of texts with two arrows or with left and right while selected. Setting
    /// value raises onValueChanged when it changes; SetManualValue and SetValuesManual change it
    /// without raising it.
    /// </summary>
    [RequireComponent(typeof(MultiSelectable))]
    public class Switcher : Selectable
    {
        [Serializable]
        public class SwitcherEvent : UnityEvent<int>
        {
        }

        public Text Label;
        public SwitcherEvent onValueChanged = new SwitcherEvent();

        [SerializeField]
        private int _value;
        [SerializeField]
        private string[] _values;

        public int value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                {
                    return;
                }
                SetManualValue(value);
                onValueChanged.Invoke(_value);
            }
        }

        public string[] values
        {
            get { return _values; }
            set { SetValuesManual(value); }
        }

        public void SetManualValue(int newValue)
        {
            _value = newValue;
            UpdateLabel();
        }

        public void SetValuesManual(string[] newValues)
        {
            _values = newValues;
            UpdateLabel();
        }

        /// <summary>
        /// Left arrow: the previous text, stopping at the first.
        /// </summary>
        public void Prev()
        {
            value = Mathf.Max(_value - 1, 0);
        }

        /// <summary>
        /// Right arrow: the next text, stopping at the last.
        /// </summary>
        public void Next()
        {
            value = Mathf.Min(_value + 1, _values.Length - 1);
        }

        public override void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    Prev();
                    break;
                case MoveDirection.Right:
                    Next();
                    break;
                default:
                    base.OnMove(eventData);
                    break;
            }
        }

        /// <summary>
        /// The value may be set before the texts, so the label waits until both fit.
        /// </summary>
        private void UpdateLabel()
        {
            if (Label != null && _values != null && _value >= 0 && _value < _values.Length)
            {
                Label.text = Localization.Substitute(_values[_value]);
            }
        }
    }
}
