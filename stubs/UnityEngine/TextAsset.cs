// Stand-in for Unity's UnityEngine.TextAsset: a text file asset.

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset(string text)
        {
            m_text = text;
        }

        public string text
        {
            get { return m_text; }
        }
    }
}
