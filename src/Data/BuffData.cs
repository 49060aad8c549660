namespace Atlantis
{
    /// <summary>
    /// A block buff of the built-in block buff table with the effect its fx column names.
    /// </summary>
    public class BuffData
    {
        public int Id;
        public string Name;
        public EffectData EffectData;
    }
}
