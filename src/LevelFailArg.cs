/*
 * Event arguments telling listeners why a level failed.
 */
namespace Atlantis
{
    public class LevelFailArg : System.EventArgs
    {
        public LevelFailReasonType failReason;
    }
}
