// Stand-in for CitrusFramework's UnityTimer: delayed callbacks on the frame loop.

namespace CitrusFramework
{
    public class UnityTimer : Singleton<UnityTimer>
    {
        private Timer m_timer = new Timer();
        private TimerUpdater m_updater;

        public void StartTimer(float delay, System.Action callback)
        {
            EnsureUpdater();
            m_timer.AddTimerEvent(delay, callback);
        }

        internal void Tick()
        {
            m_timer.Update();
        }

        // The updater is made on first use and made again when it was destroyed. When FrameLoop.Reset forgot it,
        // the timers of the old scene are dropped with it.
        private void EnsureUpdater()
        {
            if (m_updater != null && UnityEngine.FrameLoop.IsRegistered(m_updater))
            {
                return;
            }
            if (m_updater != null)
            {
                m_timer = new Timer();
            }
            UnityEngine.GameObject host = new UnityEngine.GameObject("[UnityTimer]");
            m_updater = host.AddComponent<TimerUpdater>();
        }
    }

    internal sealed class TimerUpdater : UnityEngine.MonoBehaviour
    {
        private void Update()
        {
            Singleton<UnityTimer>.Instance.Tick();
        }
    }
}
