namespace Atlantis
{
    public class RefreshLimitArg : System.EventArgs
    {
        // True when the limit was refreshed because the player bought extra moves.
        public bool BuyAddMove;
    }
}
