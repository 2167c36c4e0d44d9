// Part of the engine stand-in: UnityEngine.Debug (messages to the console: logs to stdout, errors to stderr).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Messages go only to the process's output streams here; Unity also raises its log-message
        /// events for them.
        /// </summary>
        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception)
        {
            string stackTrace = exception.StackTrace;
            Console.Error.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message
                + (string.IsNullOrEmpty(stackTrace) ? "" : Environment.NewLine + stackTrace));
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
