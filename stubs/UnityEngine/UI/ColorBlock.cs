// Stand-in for the Unity engine: UI.ColorBlock, the tint colours of a Selectable.
using System;

namespace UnityEngine.UI
{
    /// <summary>The colours of a Selectable in its states (the ones the game reads).</summary>
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField]
        private Color m_NormalColor;

        [SerializeField]
        private Color m_DisabledColor;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }

        public Color disabledColor
        {
            get { return m_DisabledColor; }
            set { m_DisabledColor = value; }
        }

        /// <summary>Unity's defaults: white, and a half transparent light grey when disabled.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.m_NormalColor = new Color(1f, 1f, 1f, 1f);
                block.m_DisabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                return block;
            }
        }
    }
}
