/*
 * Wraps Unity logging in methods marked Conditional("LOGGER"), so calls and their argument
 * evaluation vanish unless the caller's build defines LOGGER. Only LogError and LogErrorFormat
 * forward to Debug; the other bodies are empty.
 */
using System.Diagnostics;
using UnityEngine;

public static class Logger
{
    [Conditional("LOGGER")]
    public static void Log(object message)
    {
    }

    [Conditional("LOGGER")]
    public static void LogFormat(string message, params object[] args)
    {
    }

    [Conditional("LOGGER")]
    public static void LogWarning(object message)
    {
    }

    [Conditional("LOGGER")]
    public static void LogFormatWarning(string message, params object[] args)
    {
    }

    [Conditional("LOGGER")]
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("LOGGER")]
    public static void LogErrorFormat(string message, params object[] args)
    {
        UnityEngine.Debug.LogErrorFormat(message, args);
    }

    /// <summary>
    /// With no System import, Object here resolves to UnityEngine.Object.
    /// </summary>
    [Conditional("LOGGER")]
    public static void Log(Object obj, string group, string log, params object[] args)
    {
    }
}
