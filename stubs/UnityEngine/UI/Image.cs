// Stand-in for Unity's UnityEngine.UI.Image: a UI element showing a sprite.

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private Sprite m_sprite;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }
    }
}
