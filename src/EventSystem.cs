namespace Atlantis
{
    /// <summary>
    /// The game's event hub: each event has a handler to subscribe to and a Fire method that
    /// raises it for every subscriber in turn (nothing happens when no one listens).
    /// </summary>
    public class EventSystem : CitrusFramework.Singleton<EventSystem>
    {
        public event System.EventHandler<RefreshRankArg> RefreshRankHandler;
        public event System.EventHandler<RefreshLimitArg> RefreshLimitHandler;
        public event System.EventHandler<LevelFailArg> LevelFailHandler;
        public event System.EventHandler<OnBattleBlockTypeInitedArg> BattleBlockTypeInitedHandler;
        public event System.EventHandler<EliminateCollectArg> EliminateCollectHandler;

        public void FireRefreshRankEvent(object sender, RefreshRankArg arg)
        {
            RefreshRankHandler?.Invoke(sender, arg);
        }

        public void FireRefreshLimitEvent(object sender, RefreshLimitArg arg)
        {
            RefreshLimitHandler?.Invoke(sender, arg);
        }

        public void FireLevelFailEvent(object sender, LevelFailArg arg)
        {
            LevelFailHandler?.Invoke(sender, arg);
        }

        public void FireBattleBlockTypeInitedEvent(object sender, OnBattleBlockTypeInitedArg arg)
        {
            BattleBlockTypeInitedHandler?.Invoke(sender, arg);
        }

        public void FireEliminateCollectEvent(object sender, EliminateCollectArg arg)
        {
            EliminateCollectHandler?.Invoke(sender, arg);
        }
    }
}
