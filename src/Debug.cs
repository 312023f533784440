/*
 * Replaces logging with no-ops. Every method body is empty, so calls still compile but output
 * nothing. Code in the global namespace that writes Debug.Log resolves to this class ahead of
 * UnityEngine.Debug, which is only imported through a using directive.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Object = UnityEngine.Object;

public class Debug
{
    public static void LogWarning(object message, Object context) {}
    public static void LogWarning(object message) {}
    public static void LogError(object message, Object context) {}
    public static void LogError(object message) {}
    public static void Log(object message, Object context) {}
    public static void Log(object message) {}
    public static void LogException(Exception exception) {}
    public static void LogException(Exception exception, UnityEngine.Object context) {}
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color) {}
}
