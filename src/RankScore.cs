namespace Atlantis
{
    /// <summary>
    /// One entry of a rank reply; ArchiveI fills the fields by name.
    /// </summary>
    public class RankScore
    {
        public long Uid;
        public string Name;
        public int Score;
        public int Rank;
    }
}
