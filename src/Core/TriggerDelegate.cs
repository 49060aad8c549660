using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// Finds the cells a skill's find method hits for the given input.
    /// </summary>
    public delegate List<Coordinate> TriggerDelegate(TriggerInput input);
}
