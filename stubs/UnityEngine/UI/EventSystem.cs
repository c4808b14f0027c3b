// Stand-in for the Unity engine: EventSystem, holding the current one and the selected UI object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The UI event system. `current` is the first enabled one. The selection is plain state: the
    /// host selects the pressed object before it invokes a click, and Selectable.Select sets it.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
            set
            {
                int index = s_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    s_EventSystems.RemoveAt(index);
                    s_EventSystems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            SetSelectedGameObject(selected);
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
