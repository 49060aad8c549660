// Stand-in for DOTween's settings and control extensions (DG.Tweening): SetEase, SetDelay, OnComplete, OnUpdate, Play.

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteCallback = action;
            return t;
        }

        // Called on every update while the tween runs.
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnUpdateCallback = action;
            return t;
        }

        // Tweens play from creation; Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
