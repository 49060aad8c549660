using UnityEngine;

namespace Atlantis.Core
{
    public static class CoreUtility
    {
        public const float CELLSIZE = 80f;

        /// <summary>
        /// A cell's position in the board root's space, the board centred on the root; cells
        /// outside the board are placed on the same grid.
        /// </summary>
        public static Vector2 CoordinateToPosition(Coordinate coord)
        {
            float half = (CoreDefine.PANWIDTH - 1) * 0.5f;
            return new Vector2((coord.x - half) * CELLSIZE, (coord.y - half) * CELLSIZE);
        }
    }
}
