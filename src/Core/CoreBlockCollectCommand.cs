namespace Atlantis.Core
{
    /// <summary>
    /// A collection of blocks: what it adds goes to the pan's score counter.
    /// </summary>
    public class CoreBlockCollectCommand
    {
        private CoreCounter m_counter;

        public CoreBlockCollectCommand(CoreBlockPan pan)
        {
            m_counter = pan.Counter;
        }

        public CoreCounter counter
        {
            get
            {
                return m_counter;
            }
        }
    }
}
