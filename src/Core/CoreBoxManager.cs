using System.Collections.Generic;

namespace Atlantis.Core
{
    public class CoreBoxManager
    {
        /// <summary>
        /// Blocks carrying a box buff; CoreBlock.AddBuff and RemoveBuff keep it.
        /// </summary>
        public List<CoreBlock> BoxedBlock = new List<CoreBlock>();
    }
}
