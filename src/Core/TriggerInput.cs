namespace Atlantis.Core
{
    /// <summary>
    /// What a find method works from: an optional centre cell with its block, Arg0 (a radius or a
    /// count) and Arg2 (the side of a square).
    /// </summary>
    public class TriggerInput
    {
        public Coordinate Center;
        public bool HasCenter;
        public CoreBlock Block;
        public int Arg0;
        public BlockSize Arg2;

        /// <summary>
        /// No centre: the find method picks one.
        /// </summary>
        public TriggerInput(CoreBlock block, int arg0, BlockSize arg2)
        {
            Block = block;
            Arg0 = arg0;
            Arg2 = arg2;
        }

        public TriggerInput(Coordinate center, CoreBlock block, int arg0, BlockSize arg2) : this(block, arg0, arg2)
        {
            Center = center;
            HasCenter = true;
        }
    }
}
