// Stand-in for CitrusFramework's Timer: delayed callbacks, counted down by Update with Time.deltaTime.

using System;
using System.Collections.Generic;

namespace CitrusFramework
{
    public class Timer
    {
        // Frame times that add up to a delay count as reaching it despite float rounding.
        private const float TimeEpsilon = 1e-4f;

        private readonly List<TimerEvent> m_events = new List<TimerEvent>();

        public void AddTimerEvent(float delay, Action callback)
        {
            m_events.Add(new TimerEvent(delay, callback));
        }

        public void RemoveAllTimerEvent()
        {
            m_events.Clear();
        }

        // Fires, in the order added, each event whose time is up. Events added by a callback wait for the next
        // update; events removed by a callback do not fire.
        public void Update()
        {
            float deltaTime = UnityEngine.Time.deltaTime;
            foreach (TimerEvent timerEvent in new List<TimerEvent>(m_events))
            {
                if (!m_events.Contains(timerEvent))
                {
                    continue;
                }
                timerEvent.Remaining -= deltaTime;
                if (timerEvent.Remaining <= TimeEpsilon)
                {
                    m_events.Remove(timerEvent);
                    timerEvent.Callback();
                }
            }
        }

        private sealed class TimerEvent
        {
            public TimerEvent(float delay, Action callback)
            {
                Remaining = delay;
                Callback = callback;
            }

            public float Remaining { get; set; }

            public Action Callback { get; }
        }
    }
}
