/*
 * Carries the MatchType that BlockInstanceDataManager reads from each block row.
 */
namespace Atlantis
{
    public class MatchData
    {
        public MatchType MatchType;
    }
}
