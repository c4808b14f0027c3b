// Stand-in for the Unity engine: UI.Toggle, an on/off state with an onValueChanged event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A UI toggle; onValueChanged fires when isOn changes.</summary>
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
