/*
 * Stands in for UnityEngine.Debug for callers that bind to this global Debug class. Each method
 * forwards to the engine's logger, line or ray drawer, pause or assert, but only when the player
 * reports a debug build. Otherwise the call does nothing. The debug-build flag is read once and
 * cached, so every method tests the same value for the life of the process.
 */
using UnityEngine;

public static class Debug
{
    /// <summary>
    /// Runs once before the first member is used, so the flag is sampled a single time and later
    /// changes to the engine value are never seen.
    /// </summary>
    static Debug()
    {
        isDebugBuild = UnityEngine.Debug.isDebugBuild;
    }

    /// <summary>
    /// The private setter means only the static constructor assigns it.
    /// </summary>
    public static bool isDebugBuild { get; private set; }

    public static void Log(object message)
    {
        // In a non-debug player this guard drops the message, so nothing reaches the log or
        // console.
        if (isDebugBuild)
            UnityEngine.Debug.Log(message);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
            UnityEngine.Debug.Log(message, context);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawLine(start, end, color, duration);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawLine(start, end, color);
    }

    public static void DrawLine(Vector3 start, Vector3 end)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawLine(start, end);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawRay(start, dir, color, duration);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawRay(start, dir, color);
    }

    public static void DrawRay(Vector3 start, Vector3 dir)
    {
        if (isDebugBuild)
            UnityEngine.Debug.DrawRay(start, dir);
    }

    /// <summary>
    /// Errors are gated the same way, so in a release player they are silently discarded too.
    /// </summary>
    public static void LogError(object message)
    {
        if (isDebugBuild)
            UnityEngine.Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
            UnityEngine.Debug.LogError(message, context);
    }

    public static void LogException(System.Exception exception)
    {
    }

    public static void LogWarning(object message)
    {
        if (isDebugBuild)
            UnityEngine.Debug.LogWarning(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
            UnityEngine.Debug.LogWarning(message, context);
    }

    /// <summary>
    /// Pausing the editor or player only happens in debug builds.
    /// </summary>
    public static void Break()
    {
        if (isDebugBuild)
            UnityEngine.Debug.Break();
    }

    /// <summary>
    /// The caller still evaluates the condition expression; only the engine's check and report are
    /// skipped outside debug builds.
    /// </summary>
    public static void Assert(bool condition)
    {
        if (isDebugBuild)
            UnityEngine.Debug.Assert(condition);
    }
}
