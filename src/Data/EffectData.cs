namespace Atlantis
{
    /// <summary>
    /// An elimination effect of the built-in block effect table.
    /// </summary>
    public class EffectData
    {
        public int Id;
        /// <summary>
        /// Prefab name(s), several joined with '|'; empty for no effect.
        /// </summary>
        public string EliminateFx;
        public float EliminateTime;
    }
}
