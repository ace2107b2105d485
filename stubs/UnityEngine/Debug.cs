// Stand-in for UnityEngine.Debug: log lines to the console (or to LogHandler when the host/tests set it).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static Action<string> LogHandler;

        public static void Log(object message) => Write(ToText(message));

        public static void LogWarning(object message) => Write("Warning: " + ToText(message));

        public static void LogError(object message) => Write("Error: " + ToText(message));

        // Exceptions thrown by game code inside a message or coroutine are logged and the frame goes on, as in Unity.
        internal static void LogException(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string[] frames = (e.StackTrace ?? "").Split('\n');
            string where = string.Join(" | ", Array.ConvertAll(frames.Length > 4 ? frames[..4] : frames, f => f.Trim()));
            LogError($"{e.GetType().Name}: {e.Message} {where}");
        }

        private static string ToText(object message) => message == null ? "Null" : message.ToString();

        private static void Write(string line)
        {
            if (LogHandler != null)
            {
                LogHandler(line);
            }
            else
            {
                Console.Out.WriteLine(line);
            }
        }
    }
}
