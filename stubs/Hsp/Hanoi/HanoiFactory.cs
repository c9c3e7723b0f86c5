// Stand-in for the Hanoi platform client's factory (Hanoi.HanoiFactory): its log settings, and the
// log line the stand-in services write.
using UnityEngine;

namespace Hanoi
{
    public static class HanoiFactory
    {
        public enum LogLevelType
        {
            DEBUG,
            INFO,
        }

        public static class OrangeLog
        {
            public static string ComponentName { get; set; }
            public static LogLevelType LogLevel { get; set; }

            public static void Info(string message)
            {
                if (LogLevel <= LogLevelType.INFO)
                {
                    Debug.Log("[" + ComponentName + "] " + message);
                }
            }
        }
    }
}
