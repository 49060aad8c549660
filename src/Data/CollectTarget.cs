namespace Atlantis
{
    /// <summary>
    /// A level goal: collect Count of Type (collect types share the block id space).
    /// </summary>
    public class CollectTarget
    {
        public CollectType Type;
        public int Count;
    }
}
