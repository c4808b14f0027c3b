// Stand-in for the Unity engine: UI.HorizontalLayoutGroup (found by type only).
namespace UnityEngine.UI
{
    /// <summary>Lays out its children in a row.</summary>
    public class HorizontalLayoutGroup : LayoutGroup
    {
    }
}
