// Stand-in for Unity's UnityEngine.UI.Selectable: a UI control that can be made non-interactable.

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private bool m_interactable = true;
        private ColorBlock m_colors = ColorBlock.defaultColorBlock;

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }

        public ColorBlock colors
        {
            get { return m_colors; }
            set { m_colors = value; }
        }
    }
}
