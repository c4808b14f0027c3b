// Stand-in for the Unity engine: UI.Image, a sprite and a fill amount.
namespace UnityEngine.UI
{
    /// <summary>A UI image.</summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>How much of the image is shown.</summary>
        public float fillAmount { get; set; } = 1f;
    }
}
