/*
 * A core block that keeps a link to the big block covering its cell.
 */
namespace Atlantis.Core
{
    public class CoreBlankBlock : CoreBlock
    {
        public CoreBigBlock BigBlock;

        public CoreBlankBlock(BlockInitArg arg, CoreBigBlock bigBlock) : base(arg)
        {
            BigBlock = bigBlock;
        }
    }
}
