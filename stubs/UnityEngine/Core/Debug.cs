// Stand-in for Unity's Debug and ILogger: messages go to standard output while
// Debug.logger.logEnabled is true (the game switches it off in release builds).
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal sealed class ConsoleLogger : ILogger
    {
        private bool _logEnabled = true;

        public bool logEnabled
        {
            get
            {
                return _logEnabled;
            }
            set
            {
                _logEnabled = value;
            }
        }

        internal void Write(string prefix, object message)
        {
            if (!_logEnabled)
            {
                return;
            }
            Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }

    public static class Debug
    {
        internal static readonly ConsoleLogger Logger = new ConsoleLogger();

        public static ILogger logger
        {
            get
            {
                return Logger;
            }
        }

        public static void Log(object message)
        {
            Logger.Write("", message);
        }

        public static void LogWarning(object message)
        {
            Logger.Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Logger.Write("Error: ", message);
        }

        /// <summary>Pauses the editor in Unity; a player goes on, and so does the simulation.</summary>
        public static void Break()
        {
        }
    }
}
