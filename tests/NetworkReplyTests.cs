/*
 * Checks that the rank reply handlers parse a JSON reply, store its scores in the shared user data
 * and fire exactly one rank refresh carrying the current level. It also checks that a nonzero code
 * leaves the data untouched and only logs. Every test goes through Execute, which resets the
 * UserDataManager, GameManager and debug-log singletons before parsing, so one test never sees
 * another's state. The refresh listener is detached in a finally block, so it is removed even when
 * a handler throws.
 */
using System.Collections.Generic;
using Atlantis;
using Atlantis.UI;
using Xunit;

public class NetworkReplyTests
{
    /// <summary>
    /// Set as the current level before each run, so AssertRefreshed can expect it back as the
    /// event's Levelid.
    /// </summary>
    private const int Level = 12;
    /// <summary>
    /// Two-entry score array shared by the success tests. AssertScores checks the first entry field
    /// by field and the second only by name.
    /// </summary>
    private const string Scores =
        "[{\"Uid\":7,\"Name\":\"Ann\",\"Score\":900,\"Rank\":1},{\"Uid\":8,\"Name\":\"Bo\",\"Score\":500,\"Rank\":2}]";

    // Runs a handler on the reply text with fresh user data and log, and returns the rank
    // refreshes it fired.
    private static List<RefreshRankArg> Execute(System.Action<SimpleJson.JsonObject> execute, string text)
    {
        // A fresh UserInfoData starts with empty lists and a zero index, which the error test
        // relies on when asserting nothing changed.
        UserDataManager.Instance.UserInfoData = new UserInfoData();
        GameManager.Instance.CurrentLevel = Level;
        // Clearing the captured log means the Contains assertions can match only lines written by
        // this run.
        UnityEngine.Debug.Logs.Clear();
        List<RefreshRankArg> fired = new List<RefreshRankArg>();
        System.EventHandler<RefreshRankArg> listener = (sender, arg) => fired.Add(arg);
        EventSystem.Instance.RefreshRankHandler += listener;
        try
        {
            execute((SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(text));
        }
        finally
        {
            // Without this, the singleton EventSystem would keep adding to earlier tests' lists.
            EventSystem.Instance.RefreshRankHandler -= listener;
        }
        return fired;
    }

    private static void AssertScores(List<RankScore> scores)
    {
        Assert.Equal(2, scores.Count);
        Assert.Equal(7L, scores[0].Uid);
        Assert.Equal("Ann", scores[0].Name);
        Assert.Equal(900, scores[0].Score);
        Assert.Equal(1, scores[0].Rank);
        Assert.Equal("Bo", scores[1].Name);
    }

    private static void AssertRefreshed(List<RefreshRankArg> fired, RankType type)
    {
        // Assert.Single fails on zero or on several events, so a handler that refreshes twice also
        // fails.
        RefreshRankArg arg = Assert.Single(fired);
        Assert.Equal(type, arg.type);
        Assert.Equal(Level, arg.Levelid);
    }

    [Fact]
    public void FriendsWeekBattleScoreReplyStoresScoresAndRefreshesFriendRank()
    {
        List<RefreshRankArg> fired = Execute(new FetchFriendsWeekBattleScoreHandler().Execute,
            "{\"code\":0,\"Scores\":" + Scores + "}");

        AssertScores(UserDataManager.Instance.UserInfoData.WeekBattleFriendScores);
        AssertRefreshed(fired, RankType.Friend);
    }

    [Fact]
    public void WantedRankReplyStoresScoresWithIndexAndRefreshesWorldRank()
    {
        List<RefreshRankArg> fired = Execute(new FetchWantedRankHandler().Execute,
            "{\"code\":0,\"Index\":3,\"Scores\":" + Scores + "}");

        AssertScores(UserDataManager.Instance.UserInfoData.WantedRanks);
        Assert.Equal(3, UserDataManager.Instance.UserInfoData.WantedRankIndex);
        AssertRefreshed(fired, RankType.World);
    }

    [Fact]
    public void WeekBattleRankReplyStoresScoresAndRefreshesWorldRank()
    {
        List<RefreshRankArg> fired = Execute(new FetchWeekBattleRankHandler().Execute,
            "{\"code\":0,\"Scores\":" + Scores + "}");

        AssertScores(UserDataManager.Instance.UserInfoData.WeekBattleRanks);
        AssertRefreshed(fired, RankType.World);
    }

    [Fact]
    public void UpdateWeekBattleScoreReplyOnlyLogs()
    {
        List<RefreshRankArg> fired = Execute(new UpdateWeekBattleScoreHandler().Execute, "{\"code\":0}");

        Assert.Empty(fired);
        Assert.Contains(UnityEngine.Debug.Logs, line => line.Contains("update wantedscore ok"));
    }

    [Fact]
    public void ErrorReplyLogsAndChangesNothing()
    {
        // The payload is otherwise identical to the success case, so a code of 1 alone must block
        // storing the scores and the index.
        List<RefreshRankArg> fired = Execute(new FetchWantedRankHandler().Execute,
            "{\"code\":1,\"Index\":3,\"Scores\":" + Scores + "}");

        UserInfoData info = UserDataManager.Instance.UserInfoData;
        Assert.Empty(info.WantedRanks);
        Assert.Equal(0, info.WantedRankIndex);
        Assert.Empty(fired);
        // The expected log line combines the command's ID with the error name.
        Assert.Contains(UnityEngine.Debug.Logs,
            line => line.Contains("cmd:" + FetchWantedRankCmd.ID + ",receive error:RespondError"));
    }
}
