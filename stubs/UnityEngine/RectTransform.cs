// Stand-in for Unity's UnityEngine.RectTransform: a UI transform with a size.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_sizeDelta;

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }
    }
}
