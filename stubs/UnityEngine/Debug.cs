// Stand-in for UnityEngine.Debug: every log is one line on standard error, so the screen on standard output stays clean.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string level, object message)
        {
            string text = (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
            Console.Error.WriteLine(level + text);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
