namespace Atlantis
{
    /// <summary>
    /// Only Block skills act on the board; the others belong to the battle side.
    /// </summary>
    public enum SkillType
    {
        Block,
        Attack,
    }

    public enum BSType
    {
        TurnBlock,
        Eliminate,
        DeScore,
        SkillCost,
        AddLife,
        TriggerEnergy,
    }

    public enum FindBlockMethods
    {
        None,
        RowOneRandom,
        RandomCount,
        Square,
    }

    public enum PreferType
    {
        None,
        Obstacle,
    }

    /// <summary>
    /// The side of a square of cells is the value + 1: Default is one cell.
    /// </summary>
    public enum BlockSize
    {
        Default,
        Size2,
        Size3,
    }

    /// <summary>
    /// The layer of a cell that a type lives on: the tile, the block or the block's buff.
    /// </summary>
    public enum PanLayer
    {
        PanBlock,
        Block,
        Buff,
    }

    public enum ScoreChangeType
    {
        Add,
        Decrease,
    }

    public enum BlockGenerateFromType
    {
        CharacterThrow,
    }

    public enum TriggerType
    {
        Match,
        Skill,
    }

    public enum BlockProperType
    {
        None,
        SkillEliminate,
    }
}
