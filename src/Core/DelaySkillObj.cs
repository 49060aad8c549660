using UnityEngine;

namespace Atlantis.Core
{
    /// <summary>
    /// A telegraphed cell and the marker shown on it.
    /// </summary>
    public class DelaySkillObj
    {
        public Coordinate Coord;
        public GameObject FX;
    }
}
