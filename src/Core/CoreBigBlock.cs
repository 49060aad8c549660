namespace Atlantis.Core
{
    /// <summary>
    /// A block covering Size x Size cells from its anchor, the bottom-left cell; the other covered
    /// cells hold blank blocks.
    /// </summary>
    public class CoreBigBlock : CoreBlock
    {
        public CoreBigBlock(BlockInitArg arg) : base(arg)
        {
        }
    }
}
