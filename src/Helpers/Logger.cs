using System;

namespace Ninja_Desktop.Helpers
{
    /// <summary>
    /// Monitoring class
    /// </summary>
    public static class Logger
    {
        // log enabling state
        private static bool _active;

        /// <summary>
        /// Initialize logging
        /// </summary>
        public static void Init()
        {
            // Logging starts off, since a static bool defaults to false, until Init runs or Active
            // is set to true.
            _active = true;
        }

        /// <summary>
        /// Get or set logging state
        /// </summary>
        public static bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Log a string
        /// </summary>
        /// <param name="type">Log type</param>
        /// <param name="text">String to log</param>
        public static void log(Log_Type type, String text)
        {
            if (_active)
                Output(type + ": " + text);
        }

        /// <summary>
        /// Log stream type dispath
        /// </summary>
        /// <param name="text">String to log</param>
        private static void Output(String text)
        {
            Console.WriteLine(text);
        }
    }
}
