// Stand-in for Unity's UnityEngine.Transform: a place in the hierarchy with a local position and scale (no rotation).

using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;
        private Vector3 m_localPosition = Vector3.zero;
        private Vector3 m_localScale = Vector3.one;

        // Re-parenting keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                Detach();
                m_parent = value;
                if (!ReferenceEquals(value, null))
                {
                    value.m_children.Add(this);
                }
                position = world;
            }
        }

        // The parent's scale is not applied: world position = parent's position + localPosition.
        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(m_parent, null))
                {
                    return m_localPosition;
                }
                return m_parent.position + m_localPosition;
            }
            set
            {
                if (ReferenceEquals(m_parent, null))
                {
                    m_localPosition = value;
                }
                else
                {
                    m_localPosition = value - m_parent.position;
                }
            }
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        internal List<Transform> Children
        {
            get { return m_children; }
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            // Only subtracts the world position here; Unity's InverseTransformPoint also undoes
            // the transform's rotation and scale, so results agree only in an unrotated,
            // unit-scale hierarchy.
            return position - this.position;
        }

        internal void Detach()
        {
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
        }

        // Takes the old transform's place: same parent, position, scale and children.
        internal void TakeOver(Transform old)
        {
            m_localPosition = old.m_localPosition;
            m_localScale = old.m_localScale;
            Transform oldParent = old.m_parent;
            old.Detach();
            if (!ReferenceEquals(oldParent, null))
            {
                m_parent = oldParent;
                oldParent.m_children.Add(this);
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = this;
                m_children.Add(child);
            }
            old.m_children.Clear();
        }
    }
}
