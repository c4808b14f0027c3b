// Stand-in for the Unity engine: UI.Image, a sprite and a fill amount.
namespace UnityEngine.UI
{
    /// <summary>A UI image.</summary>
    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of the image is shown, kept in 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
