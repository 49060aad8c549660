/*
 * Handles the server's acknowledgement of a week-battle score update. The reply is read into a new
 * command and only logged: a plain line on success, and an error with the command id and code
 * otherwise. Unlike the fetch handlers, it changes no user data and fires no event.
 */
namespace Atlantis
{
    public class UpdateWeekBattleScoreHandler : CitrusFramework.INetworkHandlerBase
    {
        /// <summary>
        /// A single instance is shared by every handler of this type and returned by
        /// GetProtocolMessage; Execute never reads it.
        /// </summary>
        static CitrusFramework.IProtocolMessageBase ProtocolMessage = new UpdateWeekBattleScoreCmd();

        public UpdateWeekBattleScoreHandler()
        {

        }

        public void Execute(SimpleJson.JsonObject param)
        {
            UpdateWeekBattleScoreCmd cmd = new UpdateWeekBattleScoreCmd();
            CitrusFramework.ArchiveI json = new CitrusFramework.ArchiveI(param);
            json.DoSomething(cmd);

            if (cmd.code == CitrusFramework.CmdCode.RespondSuccess)
            {
                CitrusFramework.GameDebug.Log("update wantedscore ok");
            }
            else
            {
                CitrusFramework.GameDebug.LogError("cmd:" + cmd.GetId() + ",receive error:" + cmd.code.ToString());
            }
        }

        public CitrusFramework.IProtocolMessageBase GetProtocolMessage()
        {
            return ProtocolMessage;
        }
	}
}
