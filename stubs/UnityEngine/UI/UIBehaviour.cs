// Stand-in for the Unity engine: UIBehaviour, the base of the UI components (a MonoBehaviour, as in Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components, so they live in the object model like any behaviour.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }
}
