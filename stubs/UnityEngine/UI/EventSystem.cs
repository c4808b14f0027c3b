// Stand-in for the Unity engine: EventSystem, holding the current one and the selected UI object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The UI event system. `current` is the first active one. The selection is plain state: the
    /// host selects the pressed object before it invokes a click, and Selectable.Select sets it.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        private void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }
    }
}
