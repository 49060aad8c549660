/*
 * An integer board cell that is compared by value. Equal cells give equal hashes, so it can key
 * dictionaries and sets.
 */
namespace Atlantis
{
    /// <summary>
    /// A board cell: x is the column, y the row, with y growing upward.
    /// </summary>
    public struct Coordinate
    {
        public int x;
        public int y;

        public Coordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static bool operator ==(Coordinate a, Coordinate b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Coordinate a, Coordinate b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // False for null and for any object that is not a Coordinate.
            return obj is Coordinate && this == (Coordinate)obj;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            // Example: x 3 and y 4 give (3,4).
            return "(" + x + "," + y + ")";
        }
    }
}
