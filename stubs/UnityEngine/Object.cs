// Stand-in for Unity's UnityEngine.Object: a named engine object that can be destroyed; a destroyed object compares equal to null.

namespace UnityEngine
{
    /// <summary>
    /// Stands in a flag for Unity's native object: Destroy sets it at once through
    /// OnDestroyRequested, and the bool conversion, == and Equals then treat the object as null, as
    /// Unity treats an object it has destroyed.
    /// </summary>
    public class Object
    {
        private string m_name = string.Empty;
        private bool m_isDestroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal bool IsDestroyed
        {
            get { return m_isDestroyed; }
        }

        // Destruction is immediate here (Unity defers it to the end of the frame).
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.m_isDestroyed)
            {
                obj.OnDestroyRequested();
            }
        }

        internal virtual void OnDestroyRequested()
        {
            MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            m_isDestroyed = true;
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other is Object otherObject)
            {
                return this == otherObject;
            }
            return other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_isDestroyed;
        }
    }
}
