using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// An envelope laid over part of the board; no level data has one, so the board's envelope
    /// covers no cell.
    /// </summary>
    public class Envelop
    {
        private List<Coordinate> m_coverCoords;

        public Envelop(List<Coordinate> coverCoords)
        {
            m_coverCoords = new List<Coordinate>(coverCoords);
        }

        /// <summary>
        /// A fresh list of the cells under the envelope.
        /// </summary>
        public List<Coordinate> GetDownCoords()
        {
            return new List<Coordinate>(m_coverCoords);
        }
    }
}
