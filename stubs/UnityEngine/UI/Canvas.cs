// Stand-in for the Unity engine: Canvas, the root of a UI (render mode and camera, nothing drawn).
namespace UnityEngine
{
    /// <summary>The root of a UI; `enabled` comes from Behaviour.</summary>
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

        [SerializeField]
        private Camera m_Camera;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }
    }
}
