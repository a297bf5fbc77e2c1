// Stands in for Unity's UI controls: Selectable, Button, Toggle, Slider, InputField, Dropdown, ScrollRect.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Not Unity API: a click as the event system delivers it; ignored when inactive or not interactable.
        public void Press()
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public bool wholeNumbers;
        float min, max = 1, current;

        public float minValue
        {
            get { return min; }
            set { min = value; Set(current); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; Set(current); }
        }

        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (wholeNumbers)
            {
                v = Mathf.Clamp((float)System.Math.Round(v), (float)System.Math.Ceiling(min), (float)System.Math.Floor(max));
            }
            if (current == v)
            {
                return;
            }
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        string current = "";

        public string text
        {
            get { return current; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit)
                {
                    v = v.Substring(0, characterLimit);
                }
                if (current == v)
                {
                    return;
                }
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;

        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0)
                {
                    return;
                }
                current = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(current);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        // 0..1 along the part of the content that does not fit in the view: x from the left, y from the bottom.
        public Vector2 normalizedPosition
        {
            // Unlike Unity's ScrollRect, this stub has no setter and reads only sizeDelta and
            // anchoredPosition. Where the content fits the view it gives 0, while Unity can give 1
            // there.
            get
            {
                RectTransform view = transform as RectTransform;
                Vector2 hidden = content.sizeDelta - (view != null ? view.sizeDelta : Vector2.zero);
                Vector2 pos = content.anchoredPosition;
                return new Vector2(hidden.x > 0 ? -pos.x / hidden.x : 0, hidden.y > 0 ? 1 - pos.y / hidden.y : 0);
            }
        }
    }
}
