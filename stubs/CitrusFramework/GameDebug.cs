// Stand-in for CitrusFramework's GameDebug: the framework's logger, handing on to UnityEngine.Debug.

namespace CitrusFramework
{
    public static class GameDebug
    {
        public static void Log(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
