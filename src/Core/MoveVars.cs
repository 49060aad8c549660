using UnityEngine;

namespace Atlantis.Core
{
    public class MoveVars
    {
        // Parent of the block wrappers; moving it moves the board.
        public Transform MoveBlock;
    }
}
