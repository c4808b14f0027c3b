// Stand-in for the Unity engine: UI.InputField, an editable text with onValueChanged and onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI text field. Setting text fires onValueChanged and shows it in textComponent; an edit
    /// ends with DeactivateInputField (onEndEdit), or the host invokes onEndEdit itself.
    /// </summary>
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        private bool m_HasFocus;

        /// <summary>The Text child that shows the field's text.</summary>
        public Text textComponent { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (m_Text == value)
                    return;
                m_Text = value;
                if (textComponent != null)
                    textComponent.text = m_Text;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        /// <summary>Starts editing, when the field is active and interactable.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_HasFocus = true;
        }

        /// <summary>Ends the edit started by ActivateInputField and fires onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!m_HasFocus)
                return;
            m_HasFocus = false;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
