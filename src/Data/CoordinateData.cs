/*
 * Wraps one Coordinate; LevelDataManager fills a level's AvoidCoords with these.
 */
namespace Atlantis
{
    public class CoordinateData
    {
        public Coordinate Coord;
    }
}
