// Stand-in for the Unity engine: UI.Button, a control with an onClick event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI button. A click is sent by the host: it checks IsInteractable, selects the button in
    /// the event system and invokes onClick.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }
}
