using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// Keeps which energy blocks are triggered. An energy block is untriggered until
    /// EliminateBlock triggers it, and stays triggered.
    /// </summary>
    public class EnergyManager
    {
        private List<CoreBlock> m_triggeredBlocks = new List<CoreBlock>();

        /// <summary>
        /// Triggers the block if it is an energy block; other blocks are left alone.
        /// </summary>
        public void EliminateBlock(CoreBlock block)
        {
            if (block != null && CoreDefine.IsEnergy(block.ID) && !m_triggeredBlocks.Contains(block))
            {
                m_triggeredBlocks.Add(block);
            }
        }

        public bool IsTriggered(CoreBlock block)
        {
            return m_triggeredBlocks.Contains(block);
        }
    }
}
