// Stand-in for Unity's UnityEngine.Time: the length of the current frame, set by FrameLoop.Step.

namespace UnityEngine
{
    public static class Time
    {
        private static float m_deltaTime;

        public static float deltaTime
        {
            get { return m_deltaTime; }
            internal set { m_deltaTime = value; }
        }
    }
}
