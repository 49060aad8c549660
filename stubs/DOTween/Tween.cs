// Stand-in for DOTween's DG.Tweening.Tween: something that runs over time, after a delay, with callbacks.

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Frame times that add up to a point in time count as reaching it despite float rounding.
        internal const float TimeEpsilon = 1e-4f;

        private float m_delay;
        private Ease m_ease = Ease.Linear;
        private TweenCallback m_onComplete;
        private TweenCallback m_onUpdate;
        private Sequence m_owner;
        private float m_elapsed;
        private bool m_isComplete;

        internal float Delay
        {
            get { return m_delay; }
            set { m_delay = value; }
        }

        internal Ease Ease
        {
            get { return m_ease; }
            set { m_ease = value; }
        }

        internal TweenCallback OnCompleteCallback
        {
            get { return m_onComplete; }
            set { m_onComplete = value; }
        }

        internal TweenCallback OnUpdateCallback
        {
            get { return m_onUpdate; }
            set { m_onUpdate = value; }
        }

        // The sequence that drives this tween, or null when DOTween drives it.
        internal Sequence Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        // Time since DOTween started driving it (top-level tweens only).
        internal float Elapsed
        {
            get { return m_elapsed; }
            set { m_elapsed = value; }
        }

        internal bool IsComplete
        {
            get { return m_isComplete; }
        }

        // Length of the run itself, without the delay.
        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return m_delay + Duration; }
        }

        // Moves the tween to `elapsed` seconds after its start (delay included); fires OnUpdate while it runs and
        // OnComplete once when it reaches its end.
        internal void Goto(float elapsed)
        {
            if (m_isComplete || elapsed + TimeEpsilon < m_delay)
            {
                return;
            }
            bool reachedEnd = Advance(System.Math.Max(elapsed - m_delay, 0f));
            if (m_onUpdate != null)
            {
                m_onUpdate();
            }
            if (reachedEnd)
            {
                m_isComplete = true;
                if (m_onComplete != null)
                {
                    m_onComplete();
                }
            }
        }

        // Applies the state at `time` seconds into the run; returns true when the run is over.
        private protected abstract bool Advance(float time);
    }
}
