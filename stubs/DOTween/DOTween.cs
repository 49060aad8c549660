// Stand-in for DOTween's DG.Tweening.DOTween: makes tweens and sequences and plays them on the frame loop.

using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> m_playing = new List<Tween>();
        private static TweenUpdater m_updater;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, LerpFloat, null));
        }

        // Factor 1 gives the end value exactly.
        internal static float LerpFloat(float from, float to, float factor)
        {
            return factor >= 1f ? to : from + (to - from) * factor;
        }

        // A new tween plays by itself from the next update until a sequence takes it.
        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureUpdater();
            m_playing.Add(tween);
            return tween;
        }

        internal static void Forget(Tween tween)
        {
            m_playing.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in new List<Tween>(m_playing))
            {
                if (tween.Owner != null || tween.IsComplete)
                {
                    m_playing.Remove(tween);
                    continue;
                }
                tween.Elapsed += deltaTime;
                tween.Goto(tween.Elapsed);
                if (tween.IsComplete)
                {
                    m_playing.Remove(tween);
                }
            }
        }

        // The updater is made on first use and made again when it was destroyed. When FrameLoop.Reset forgot it,
        // the tweens of the old scene are dropped with it.
        private static void EnsureUpdater()
        {
            if (m_updater != null && UnityEngine.FrameLoop.IsRegistered(m_updater))
            {
                return;
            }
            if (m_updater != null)
            {
                m_playing.Clear();
            }
            UnityEngine.GameObject host = new UnityEngine.GameObject("[DOTween]");
            m_updater = host.AddComponent<TweenUpdater>();
        }
    }
}
