namespace Atlantis.Core
{
    /// <summary>
    /// The tile under a cell's block.
    /// </summary>
    public class CorePanBlock
    {
        public int ID;
        public Coordinate Coord;

        public CorePanBlock(int id, Coordinate coord)
        {
            ID = id;
            Coord = coord;
        }
    }
}
