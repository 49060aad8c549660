// Stand-in for Unity's UnityEngine.Debug: writes log lines to the console and keeps them in Logs.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly List<string> m_logs = new List<string>();

        // Every line logged so far, warnings and errors with their prefix.
        public static List<string> Logs
        {
            get { return m_logs; }
        }

        public static void Log(object message)
        {
            Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            Write("Error: " + Convert.ToString(message));
        }

        private static void Write(string line)
        {
            m_logs.Add(line);
            Console.WriteLine(line);
        }
    }
}
