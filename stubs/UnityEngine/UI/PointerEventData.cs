// Stand-in for the Unity engine: PointerEventData, the data of a pointer (mouse) event.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data of a pointer event. Nothing sends one here: the scripts that take it (PointerInteraction,
    /// RotateCamera) are not in the scene.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; }

        public Vector2 pressPosition { get; }

        public float clickTime { get; }

        public int clickCount { get; }
    }
}
