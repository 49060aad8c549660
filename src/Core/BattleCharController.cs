namespace Atlantis.Battle
{
    /// <summary>
    /// A character in battle, as the board sees it: its info and its side.
    /// </summary>
    public class BattleCharController
    {
        public CharInfo CharInfo;
        public CharacterGroup CharGroup;
    }
}
