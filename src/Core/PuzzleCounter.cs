namespace Atlantis.Core
{
    /// <summary>
    /// The scene's view of the board's score counter.
    /// </summary>
    public class PuzzleCounter
    {
        private CoreCounter m_coreCounter;

        public PuzzleCounter(CoreBlockPan pan)
        {
            m_coreCounter = pan.Counter;
        }

        public CoreCounter CoreCounter
        {
            get
            {
                return m_coreCounter;
            }
        }
    }
}
