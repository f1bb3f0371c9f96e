// Stand-in for Unity's engine core (engine not available here): Debug logging (Log/LogWarning to stdout only with UNITY_LOG=1, errors to stderr).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static bool Verbose
        {
            get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; }
        }

        /// <summary>
        /// The context argument is ignored here; Unity uses it to link the message to that object
        /// in the Editor console.
        /// </summary>
        static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            bool error = type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
            if (error)
            {
                Console.Error.WriteLine((type == LogType.Exception ? "Exception: " : "Error: ") + text);
            }
            else if (Verbose)
            {
                Console.WriteLine((type == LogType.Warning ? "Warning: " : "") + text);
            }
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
    }
}
