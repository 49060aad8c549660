/*
 * Singleton holding the user's info, character and level data, each created along with the
 * manager.
 */
namespace Atlantis
{
    public class UserDataManager : CitrusFramework.Singleton<UserDataManager>
    {
        public UserInfoData UserInfoData = new UserInfoData();
        public UserCharacterData UserCharacterData = new UserCharacterData();
        public UserLevelData UserLevelData = new UserLevelData();
    }
}
