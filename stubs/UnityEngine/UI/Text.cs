// Stand-in for the Unity engine: UI.Text, a label's text and font size.
namespace UnityEngine.UI
{
    /// <summary>A UI label.</summary>
    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;


        /// <summary>The text shown; null is kept as an empty string, as in Unity.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize { get; set; } = 14;
    }
}
