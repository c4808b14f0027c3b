// Stand-in for the Unity engine: CanvasGroup, alpha and interactable for a part of the UI.
namespace UnityEngine
{
    /// <summary>
    /// Fades (alpha) and enables (interactable) the UI under its object; Selectable.IsInteractable
    /// honours interactable.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_Interactable = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }
}
