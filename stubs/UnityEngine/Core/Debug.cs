// Stand-in for UnityEngine's Debug (engine not available here): messages go to the console as they happen.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        // The stack ends where the engine's reflection call begins.
        public static void LogException(Exception exception)
        {
            string stack = exception.StackTrace ?? "";
            int cut = stack.IndexOf("   at System.Reflection.");
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + (cut < 0 ? stack : stack.Substring(0, cut).TrimEnd()));
        }

        // Nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
