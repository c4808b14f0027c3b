// Stand-in for the Unity engine: UI.LayoutGroup, a marker for components that would lay out their children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Lays out the children of its object (no layout is computed here).</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
