/*
 * Two groups, Mate and Enemy, in the battle namespace.
 */
namespace Atlantis.Battle
{
    public enum CharacterGroup
    {
        Mate,
        Enemy,
    }
}
