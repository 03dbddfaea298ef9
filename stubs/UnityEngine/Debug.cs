// Stand-in for Unity's UnityEngine.Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Format(message));
        }

        /// <summary>
        /// Writes the line prefixed "Error: ".
        /// </summary>
        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Format(message));
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
