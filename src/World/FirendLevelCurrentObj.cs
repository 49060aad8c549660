/*
 * Holds one friend's info together with a current-level value for that friend.
 */
using UnityEngine;

namespace Atlantis.World
{
    public class FirendLevelCurrentObj
    {
        public FriendInfo Info;
        /// <summary>
        /// The constructor does not set this, so it starts null.
        /// </summary>
        public FriendLevelCurrent LevelCurrent;
        public FirendLevelCurrentObj(FriendInfo info)
        {
            Info = info;
        }
    }
}
