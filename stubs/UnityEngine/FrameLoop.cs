// The stand-in's own frame loop (not a Unity API): does Unity's per-frame calls of Start and Update on MonoBehaviours,
// and sends OnDestroy when a behaviour's GameObject is destroyed.

using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private const BindingFlags MessageFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<MonoBehaviour> m_behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> m_started = new HashSet<MonoBehaviour>();
        private static readonly Dictionary<Type, MethodInfo> m_startMethods = new Dictionary<Type, MethodInfo>();
        private static readonly Dictionary<Type, MethodInfo> m_updateMethods = new Dictionary<Type, MethodInfo>();
        private static readonly Dictionary<Type, MethodInfo> m_destroyMethods = new Dictionary<Type, MethodInfo>();

        // One frame: sets Time.deltaTime, calls Start once on each behaviour that has not started, then Update,
        // on every live, enabled behaviour whose GameObject is active in the hierarchy. Behaviours added during
        // the step wait for the next one.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            m_behaviours.RemoveAll(b => b.IsDestroyed);
            List<MonoBehaviour> snapshot = new List<MonoBehaviour>(m_behaviours);

            foreach (MonoBehaviour behaviour in snapshot)
            {
                if (IsRunning(behaviour) && m_started.Add(behaviour))
                {
                    Invoke(behaviour, "Start", m_startMethods);
                }
            }
            foreach (MonoBehaviour behaviour in snapshot)
            {
                if (IsRunning(behaviour) && m_started.Contains(behaviour))
                {
                    Invoke(behaviour, "Update", m_updateMethods);
                }
            }
        }

        // Forgets every registered behaviour, for a fresh scene.
        public static void Reset()
        {
            m_behaviours.Clear();
            m_started.Clear();
            Time.deltaTime = 0f;
        }

        internal static void SendOnDestroy(MonoBehaviour behaviour)
        {
            Invoke(behaviour, "OnDestroy", m_destroyMethods);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            m_behaviours.Add(behaviour);
        }

        internal static bool IsRegistered(MonoBehaviour behaviour)
        {
            return !behaviour.IsDestroyed && m_behaviours.Contains(behaviour);
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.IsDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Invoke(MonoBehaviour behaviour, string message, Dictionary<Type, MethodInfo> cache)
        {
            Type type = behaviour.GetType();
            if (!cache.TryGetValue(type, out MethodInfo method))
            {
                method = FindMessage(type, message);
                cache[type] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(behaviour, null);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrow the script's own exception, not the reflection wrapper.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        // The parameterless method of that name declared on the class or one of its bases, private ones included.
        private static MethodInfo FindMessage(Type type, string message)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, MessageFlags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
