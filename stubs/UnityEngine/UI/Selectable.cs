// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Slider and Toggle (UnityEngine is not available
// here), written from the game's calls. Navigation and clicks come from the EventSystem stand-in.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public void Select()
        {
            EventSystem current = EventSystem.current;
            if (current == null) return;
            current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        /// <summary>
        /// minValue and maxValue are plain fields in this stub, so changing them leaves the current
        /// value unclamped and sends nothing, unlike Unity, whose setters clamp the value again and
        /// may send onValueChanged.
        /// </summary>
        public float minValue;
        public float maxValue = 1f;

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // Kept between minValue and maxValue; a change is sent to onValueChanged.
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // A change is sent to onValueChanged.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (value == _isOn) return;
                _isOn = value;
                _onValueChanged.Invoke(value);
            }
        }
    }
}
