/*
 * Holds one SpawnRestrictType, set at construction and left public to change.
 */
namespace Atlantis.Core
{
    public class SpawnRestrictArg
    {
        public SpawnRestrictType Type;

        public SpawnRestrictArg(SpawnRestrictType type)
        {
            Type = type;
        }
    }
}
