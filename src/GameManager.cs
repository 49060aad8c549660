namespace Atlantis
{
    /// <summary>
    /// The level being played, set by the code that picks a level.
    /// </summary>
    public class GameManager : CitrusFramework.Singleton<GameManager>
    {
        public int CurrentLevel;
        public bool FirstInPan = true;

        public LevelData CurrentLevelData
        {
            get
            {
                return LevelDataManager.Instance.GetData(CurrentLevel);
            }
        }

        public int CurrentIndex
        {
            get
            {
                return CurrentLevelData.Index;
            }
        }

        /// <summary>
        /// Whether the level played is the player's latest one.
        /// </summary>
        public bool IsPlayingLastLevel()
        {
            return CurrentLevel == CitrusFramework.Singleton<UserDataManager>.Instance.UserLevelData.LatestLevel;
        }
    }
}
