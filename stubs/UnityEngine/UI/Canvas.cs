// Stand-in for the Unity engine: Canvas, the root of a UI (render mode and camera, nothing drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }
    }
}
