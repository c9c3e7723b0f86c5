// Stand-in for the HSP SDK's log (HSPLog): writes through Debug.Log at or above the level set.
// The empty EVDANO.Hsp.Util namespace below is the one HSPUnityPlugin.cs names in a using.
using UnityEngine;

namespace EVDANO.Hsp
{
    public static class HSPLog
    {
        public static string ComponentName { get; set; }
        public static LogLevelType LogLevel { get; set; }

        public static void Info(string message) { Write(LogLevelType.INFO, message); }
        public static void Warn(string message) { Write(LogLevelType.WARN, message); }
        public static void Error(string message) { Write(LogLevelType.ERROR, message); }

        private static void Write(LogLevelType level, string message)
        {
            if (level >= LogLevel)
            {
                Debug.Log(string.Format("[{0}] {1}: {2}", ComponentName ?? "HSP", level, message));
            }
        }
    }
}

namespace EVDANO.Hsp.Util
{
}
