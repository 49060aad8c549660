/*
 * Groups a pan scene, a cell coordinate and a first-in-pan flag into one argument.
 */
namespace Atlantis.Core
{
    public class BlockWrapperInitArg
    {
        public PuzzlePanScene PanScene;
        public Coordinate Coord;
        public bool isFirstInPan;
    }
}
