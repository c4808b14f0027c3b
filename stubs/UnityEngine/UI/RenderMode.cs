// Stand-in for the Unity engine: RenderMode, how a Canvas is placed.
namespace UnityEngine
{
    /// <summary>Where a Canvas is drawn.</summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2,
    }
}
