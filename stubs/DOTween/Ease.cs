// Stand-in for DOTween's DG.Tweening.Ease: the easing curves the game uses.

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutCubic
    }
}
