// Stand-in for the Unity engine: Graphic, the base of the drawn UI components (a colour, nothing drawn).
namespace UnityEngine.UI
{
    /// <summary>A UI component that would be drawn: here only its colour is kept.</summary>
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
