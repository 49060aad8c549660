/*
 * Handles the server's reply for the wanted ranking. After json.DoSomething(cmd) has run on the
 * wrapped reply, a success code stores cmd.Scores together with cmd.Index in user data. It then
 * fires a refresh-rank event marked as the world ranking for the current level. Any other code is
 * logged as an error.
 */
namespace Atlantis
{
    public class FetchWantedRankHandler : CitrusFramework.INetworkHandlerBase
    {
        static CitrusFramework.IProtocolMessageBase ProtocolMessage = new FetchWantedRankCmd();

        public FetchWantedRankHandler()
        {

        }

        public void Execute(SimpleJson.JsonObject param)
        {
            FetchWantedRankCmd cmd = new FetchWantedRankCmd();
            CitrusFramework.ArchiveI json = new CitrusFramework.ArchiveI(param);
            json.DoSomething(cmd);

            if (cmd.code == CitrusFramework.CmdCode.RespondSuccess)
            {
                // Index is passed along with the scores here, unlike in the two week-battle fetch
                // handlers, which pass scores alone.
                CitrusFramework.Singleton<UserDataManager>.Instance.UserInfoData.AddWantedRank(cmd.Scores, cmd.Index);
                RefreshRankArg arg = new RefreshRankArg();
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
