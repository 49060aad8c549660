// Stand-in for Unity's UnityEngine.Screen: the screen size in pixels, 640x1136 unless set.

namespace UnityEngine
{
    public static class Screen
    {
        private static int m_width = 640;
        private static int m_height = 1136;

        public static int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public static int height
        {
            get { return m_height; }
            set { m_height = value; }
        }
    }
}
