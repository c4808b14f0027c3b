// Stand-in for the Unity engine: BaseEventData, the data passed with a UI event.
namespace UnityEngine.EventSystems
{
    /// <summary>Data of a UI event.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
