namespace Atlantis
{
    /// <summary>
    /// Block ids: None is 0, every other value is a block id of the data tables.
    /// </summary>
    public enum BlockType
    {
        None = 0,
    }

    /// <summary>
    /// The colour a block matches with; None for blocks that never match.
    /// </summary>
    public enum MatchType
    {
        None = 0,
        Green,
        Yellow,
        White,
        Blue,
        Red,
        Purple,
    }

    /// <summary>
    /// Collect targets share the block id space.
    /// </summary>
    public enum CollectType
    {
        None = 0,
    }

    public enum LimitType
    {
        move,
        time,
    }

    /// <summary>
    /// The scene's check nodes, in the order they are tried.
    /// </summary>
    public enum CheckTag
    {
        FallCheck,
        EliminateCheck,
        SkillCheck,
        InjectCheck,
        MoleMove,
        MoleRecover,
        MoleAppear,
        BatMove,
    }

    public enum InjectAnimState
    {
        InfectSource_Infect,
    }

    public enum MoleState
    {
        MoleNormal_Eat,
    }

    public enum SpawnMode
    {
        Normal,
        AllTypes,
    }

    public enum SpawnRestrictType
    {
        WouldNotMatch,
    }

    public enum AudioType
    {
        Audio_MoleEat,
        Audio_BatRailRepaired,
    }
}
