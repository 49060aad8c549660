using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// A block that covers several cells (a big block): every cell it covers.
    /// </summary>
    public class SpecialBlock
    {
        public List<Coordinate> CoverCoords = new List<Coordinate>();
    }
}
