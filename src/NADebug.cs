using UnityEngine;

/// <summary>
/// The game's log: every line goes to the engine's log.
/// </summary>
public static class NADebug
{
    /// <summary>Who a log line is for.</summary>
    public enum LogUser
    {
        System,
        Game,
    }

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(LogUser user, string message)
    {
        Debug.Log("[" + user + "] " + message);
    }
}
