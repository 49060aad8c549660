using System;

namespace Atlantis.Core
{
    /// <summary>
    /// One step of the scene's check loop: a condition and the action run when it holds. The
    /// action ends the node itself with SetEnd, now or later.
    /// </summary>
    public class CheckNode
    {
        private Func<bool> m_condition;
        private Action<CheckNode> m_action;

        public bool IsReady;
        public bool IsRunning;

        public CheckNode(Func<bool> condition, Action<CheckNode> action)
        {
            m_condition = condition;
            m_action = action;
        }

        public void SetReady(bool ready)
        {
            IsReady = ready;
        }

        public void SetEnd()
        {
            IsRunning = false;
        }

        /// <summary>
        /// Starts the action when the condition holds; otherwise the node only stops waiting.
        /// </summary>
        public void Run()
        {
            IsReady = false;
            if(m_condition())
            {
                IsRunning = true;
                m_action(this);
            }
        }
    }
}
