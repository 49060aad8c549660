// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled or disabled.

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
