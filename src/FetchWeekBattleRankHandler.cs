/*
 * Handles the server's reply for the week-battle ranking. The command is read from the reply
 * through ArchiveI. On success, its scores go into user data and a refresh-rank event fires with
 * the world type and the current level. Errors are logged with the command id and code.
 */
namespace Atlantis
{
    public class FetchWeekBattleRankHandler : CitrusFramework.INetworkHandlerBase
    {
        static CitrusFramework.IProtocolMessageBase ProtocolMessage = new FetchWeekBattleRankCmd();

        public FetchWeekBattleRankHandler()
        {

        }

        public void Execute(SimpleJson.JsonObject param)
        {
            FetchWeekBattleRankCmd cmd = new FetchWeekBattleRankCmd();
            CitrusFramework.ArchiveI json = new CitrusFramework.ArchiveI(param);
            json.DoSomething(cmd);

            if (cmd.code == CitrusFramework.CmdCode.RespondSuccess)
            {
                CitrusFramework.Singleton<UserDataManager>.Instance.UserInfoData.AddWeekBattleRank(cmd.Scores);
                RefreshRankArg arg = new RefreshRankArg();
                // This is the same World type that FetchWantedRankHandler sends, so the type field
                // alone does not tell listeners which ranking changed.
                arg.type = UI.RankType.World;
                arg.Levelid = CitrusFramework.Singleton<GameManager>.Instance.CurrentLevel;
                CitrusFramework.Singleton<EventSystem>.Instance.FireRefreshRankEvent(this, arg);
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
