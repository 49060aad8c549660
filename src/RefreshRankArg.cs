/*
 * Event arguments naming a rank list, Friend or World, and a level id.
 */
namespace Atlantis
{
    public class RefreshRankArg : System.EventArgs
    {
        public UI.RankType type;
        public int Levelid;
    }
}
