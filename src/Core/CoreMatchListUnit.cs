using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// Cells to eliminate together, handed to the pan from outside its own run search.
    /// </summary>
    public class CoreMatchListUnit
    {
        public List<Coordinate> Coords;
        public TriggerType TriggerType;
        public BlockProperType ProperType;
        public Coordinate Origin;

        public CoreMatchListUnit(List<Coordinate> coords, TriggerType triggerType, BlockProperType properType, Coordinate origin)
        {
            Coords = new List<Coordinate>(coords);
            TriggerType = triggerType;
            ProperType = properType;
            Origin = origin;
        }
    }
}
