// Stand-in for Unity's UnityEngine.CanvasGroup: an alpha applied to a UI subtree.

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float m_alpha = 1f;

        public float alpha
        {
            get { return m_alpha; }
            set { m_alpha = value; }
        }
    }
}
