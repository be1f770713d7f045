// Part of the headless stand-in for the Unity engine: Slider, a value between a minimum and a maximum.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float min = 0f, max = 1f, current = 0f;

        /// <summary>Raised with the new value each time the value changes.</summary>
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return min; } set { if (min == value) return; min = value; Set(current); } }
        public float maxValue { get { return max; } set { if (max == value) return; max = value; Set(current); } }
        /// <summary>The value, kept between minValue and maxValue; a change raises onValueChanged.</summary>
        public float value { get { return current; } set { Set(value); } }

        void Set(float input)
        {
            float lo = Math.Min(min, max), hi = Math.Max(min, max);
            float clamped = input < lo ? lo : input > hi ? hi : input;
            if (current == clamped) return;
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }
}
