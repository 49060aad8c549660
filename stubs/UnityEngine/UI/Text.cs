// Stand-in for Unity's UnityEngine.UI.Text: a UI label.

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_text = string.Empty;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
