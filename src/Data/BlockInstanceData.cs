namespace Atlantis
{
    /// <summary>
    /// One block kind of Resources/Blocks. Name is its sprite name.
    /// </summary>
    public class BlockInstanceData
    {
        public int Id;
        public string Name;
        public string Prefab;
        public MatchData MatchData = new MatchData();
        public int AddArg;
        /// <summary>
        /// Side length in cells: 1 for ordinary blocks, 2 or 3 for big blocks.
        /// </summary>
        public int Size = 1;
        /// <summary>
        /// A big block's life; 0 for other blocks.
        /// </summary>
        public int Life;
        /// <summary>
        /// The sprites BuildinBlockCacheData lists for the kind; empty for most kinds.
        /// </summary>
        public string[] CacheSprites = new string[0];

        /// <summary>
        /// The MatchData is copied too, so changing this copy leaves the other untouched.
        /// </summary>
        public void CopyDataFrom(BlockInstanceData other)
        {
            Id = other.Id;
            Name = other.Name;
            Prefab = other.Prefab;
            MatchData = new MatchData();
            MatchData.MatchType = other.MatchData.MatchType;
            AddArg = other.AddArg;
            Size = other.Size;
            Life = other.Life;
            CacheSprites = other.CacheSprites;
        }
    }
}
