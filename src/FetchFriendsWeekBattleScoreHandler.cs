/*
 * Handles the server's reply with friends' week-battle scores. The reply object is wrapped in
 * ArchiveI and passed through json.DoSomething into a new command. On a success code, the scores
 * are stored in the user info data and a refresh-rank event fires for the friend ranking at the
 * current level. Any other code is only logged with the command id.
 */
namespace Atlantis
{
    public class FetchFriendsWeekBattleScoreHandler : CitrusFramework.INetworkHandlerBase
    {
        static CitrusFramework.IProtocolMessageBase ProtocolMessage = new FetchFriendsWeekBattleScoreCmd();

        public FetchFriendsWeekBattleScoreHandler()
        {

        }

        public void Execute(SimpleJson.JsonObject param)
        {
            // A new command is made on each call, so one reply's fields never mix with another's
            // or with the static instance.
            FetchFriendsWeekBattleScoreCmd cmd = new FetchFriendsWeekBattleScoreCmd();
            CitrusFramework.ArchiveI json = new CitrusFramework.ArchiveI(param);
            json.DoSomething(cmd);

            if (cmd.code == CitrusFramework.CmdCode.RespondSuccess)
            {
                CitrusFramework.Singleton<UserDataManager>.Instance.UserInfoData.AddWeekBattleFriendScore(cmd.Scores);
                RefreshRankArg arg = new RefreshRankArg();
                arg.type = UI.RankType.Friend;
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
