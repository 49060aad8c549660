// Stand-in for DOTween's DG.Tweening.Tweener: a tween that moves one value from where it is to an end value.

using System;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        private readonly float m_duration;
        private bool m_hasBegun;

        private protected Tweener(float duration)
        {
            m_duration = duration;
        }

        internal override float Duration
        {
            get { return m_duration; }
        }

        private protected override bool Advance(float time)
        {
            if (!m_hasBegun)
            {
                m_hasBegun = true;
                Begin();
            }
            float progress = time + TimeEpsilon >= m_duration ? 1f : time / m_duration;
            Apply(progress >= 1f ? 1f : Evaluate(Ease, progress));
            return progress >= 1f;
        }

        // Reads the start value (when the run starts, after the delay).
        private protected abstract void Begin();

        // Writes the value at `factor` of the way from start to end.
        private protected abstract void Apply(float factor);

        private static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.OutCubic)
            {
                float u = t - 1f;
                return u * u * u + 1f;
            }
            return t;
        }
    }

    // A Tweener over a value read and written through a getter and a setter. When it has a target object that
    // gets destroyed, it stops writing and just runs out its time (no error).
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> m_getter;
        private readonly DOSetter<T> m_setter;
        private readonly T m_end;
        // Gives the end value exactly at factor 1.
        private readonly Func<T, T, float, T> m_lerp;
        private readonly UnityEngine.Object m_target;
        private T m_start;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, UnityEngine.Object target) : base(duration)
        {
            m_getter = getter;
            m_setter = setter;
            m_end = end;
            m_lerp = lerp;
            m_target = target;
        }

        private bool IsTargetGone
        {
            get { return !ReferenceEquals(m_target, null) && !m_target; }
        }

        private protected override void Begin()
        {
            if (!IsTargetGone)
            {
                m_start = m_getter();
            }
        }

        private protected override void Apply(float factor)
        {
            if (!IsTargetGone)
            {
                m_setter(m_lerp(m_start, m_end, factor));
            }
        }
    }
}
