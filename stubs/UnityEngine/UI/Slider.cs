// Stand-in for the Unity engine: UI.Slider, a value kept in min..max with an onValueChanged event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI slider. The value is kept in minValue..maxValue (rounded when wholeNumbers), and
    /// onValueChanged fires whenever that kept value changes, also when a new bound moves it.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue = 0f;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers = false;

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                    return;
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                    return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                    return;
                m_WholeNumbers = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return wholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        private void Set(float input)
        {
            float newValue = input < minValue ? minValue : input > maxValue ? maxValue : input;
            if (wholeNumbers)
                newValue = (float)Math.Round(newValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
