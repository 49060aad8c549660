// Stand-in for Unity's UnityEngine.UI.Graphic: a drawable UI element with a colour.

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color m_color = Color.white;

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }
}
