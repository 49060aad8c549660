namespace Atlantis
{
    /// <summary>
    /// Uploads the player's week battle score; the reply carries only code.
    /// </summary>
    public class UpdateWeekBattleScoreCmd : CitrusFramework.IProtocolMessageBase
    {
        public const int ID = 3004;

        public CitrusFramework.CmdCode code;

        public int GetId()
        {
            return ID;
        }
    }
}
