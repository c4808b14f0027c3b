// Stand-in for the Unity engine: UI.ColorBlock, the tint colours of a Selectable.
using System;

namespace UnityEngine.UI
{
    /// <summary>The colours of a Selectable in its states (the ones the game reads).</summary>
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public Color disabledColor { get; set; }

        /// <summary>Unity's defaults: white, and a half transparent light grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color(1f, 1f, 1f, 1f);
                block.disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                return block;
            }
        }
    }
}
