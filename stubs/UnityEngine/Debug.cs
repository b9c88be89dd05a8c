// Stand-in for the Unity engine's Debug (UnityEngine): messages go to the console.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        /// <summary>
        /// Unity also has Assert, shifting these numbers.
        /// </summary>
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        static void Write(LogType type, string text)
        {
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");

        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");

        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");

        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
    }
}
