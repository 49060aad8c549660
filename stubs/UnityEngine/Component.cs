// Stand-in for Unity's UnityEngine.Component: a part attached to a GameObject.

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        internal void Attach(GameObject owner)
        {
            m_gameObject = owner;
        }

        internal override void OnDestroyRequested()
        {
            // A Transform lives and dies with its GameObject, as in Unity.
            if (this is Transform)
            {
                return;
            }
            MarkDestroyed();
            m_gameObject.RemoveComponent(this);
        }
    }
}
