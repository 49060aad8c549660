// Stand-in for DOTween's DG.Tweening.Sequence: tweens placed on one timeline and driven by it.

using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<float> m_starts = new List<float>();
        private readonly List<Tween> m_tweens = new List<Tween>();
        private float m_lastStart;

        internal Sequence()
        {
        }

        // Ends when its last item ends; an empty sequence ends on its first update.
        internal override float Duration
        {
            get
            {
                float end = 0f;
                for (int i = 0; i < m_tweens.Count; i++)
                {
                    end = Math.Max(end, m_starts[i] + m_tweens[i].FullDuration);
                }
                return end;
            }
        }

        // Places the tween at `atPosition` seconds; from then on this sequence drives it.
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null)
            {
                return this;
            }
            t.Owner = this;
            DOTween.Forget(t);
            // Items stay ordered by start time, so a long step plays them in timeline order.
            int index = m_starts.Count;
            while (index > 0 && m_starts[index - 1] > atPosition)
            {
                index--;
            }
            m_starts.Insert(index, atPosition);
            m_tweens.Insert(index, t);
            m_lastStart = atPosition;
            return this;
        }

        // Starts the tween when the sequence's current items have all ended.
        public Sequence Append(Tween t)
        {
            return Insert(Duration, t);
        }

        // Starts the tween together with the item added last.
        public Sequence Join(Tween t)
        {
            return Insert(m_lastStart, t);
        }

        // The sequence's own ease is not applied: its items run on its plain time.
        private protected override bool Advance(float time)
        {
            List<Tween> tweens = new List<Tween>(m_tweens);
            List<float> starts = new List<float>(m_starts);
            for (int i = 0; i < tweens.Count; i++)
            {
                if (time + TimeEpsilon >= starts[i])
                {
                    tweens[i].Goto(Math.Max(time - starts[i], 0f));
                }
            }
            return time + TimeEpsilon >= Duration;
        }
    }
}
