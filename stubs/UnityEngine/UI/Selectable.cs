// Stand-in for the Unity engine: UI.Selectable, the base of the UI controls (interactable, colours, selection).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI control that can be interacted with and selected.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;


        /// <summary>
        /// The control's own interactable flag. Turning it off deselects the control if it is the
        /// selected object, as in Unity.
        /// </summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                    return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        public Graphic targetGraphic { get; set; }

        /// <summary>
        /// Whether the control takes input: its own flag and no CanvasGroup on it or above
        /// it with interactable off (as Unity decides it). The host checks this before a click.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return true;
        }

        /// <summary>Makes this the selected object of the current event system.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
