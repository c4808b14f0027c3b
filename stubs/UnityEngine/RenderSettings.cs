// Stand-in for the Unity engine: RenderSettings, the scene's ambient light colour.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}
