namespace Atlantis.Core
{
    public class BlockInitArg
    {
        public CoreBlockPan Pan;
        public int Id;
        public Coordinate Coord;
        public int BuffID;
        // Set to give the block this data instead of the one looked up from Id.
        public BlockInstanceData Data;

        public BlockInitArg(CoreBlockPan pan)
        {
            Pan = pan;
        }
    }
}
