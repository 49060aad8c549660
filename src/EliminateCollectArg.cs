using System;
using System.Collections.Generic;
using Atlantis.Core;

namespace Atlantis
{
    /// <summary>
    /// Blocks collected off the board, one command per collection.
    /// </summary>
    public class EliminateCollectArg : EventArgs
    {
        public List<CoreBlockCollectCommand> Commands = new List<CoreBlockCollectCommand>();
    }
}
