// Stand-in for the Unity engine: the UI event handler interfaces.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI event handler interfaces.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Receives a pointer click on its object.</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
