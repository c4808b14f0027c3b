// Stand-in for the Unity engine: Graphic, the base of the drawn UI components (a colour, nothing drawn).
namespace UnityEngine.UI
{
    /// <summary>A UI component that would be drawn: here only its colour is kept.</summary>
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField]
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
