/*
 * Reasons a level can fail; BatFly is the only one.
 */
namespace Atlantis
{
    public enum LevelFailReasonType
    {
        BatFly,
    }
}
