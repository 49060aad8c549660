// Stand-in for Unity's UnityEngine.Animator: plays named states; keeps the state that plays.

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string m_currentState;

        // The state last started by Play (null before any).
        public string CurrentState
        {
            get { return m_currentState; }
        }

        public void Play(string stateName)
        {
            m_currentState = stateName;
        }
    }
}
