// Stand-in for the Unity engine: PointerEventData, the data of a pointer (mouse) event.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data of a pointer event, filled by whoever sends it (the host). pointerId is -1 for the
    /// left mouse button, -2 the right, -3 the middle, as in Unity.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }

        public Vector2 pressPosition { get; set; }

        public float clickTime { get; set; }

        public int clickCount { get; set; }
    }
}
