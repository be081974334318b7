/*
 * Thin static wrappers that forward messages to the Tizen platform log at each severity level.
 */
using Tizen;
using Log = Tizen.Log;

namespace Tizen.TV.Broadcast.Hybridcast.Utility
{
    class Logger
    {
        /// <summary>
        /// Every message from this library is written under this one tag, so filtering on it shows
        /// them together.
        /// </summary>
        private const string tag = "Hybridcast";

        public static void Debug(string msg)
        {
            Log.Debug(tag, msg);
        }

        public static void Error(string msg)
        {
            Log.Error(tag, msg);
        }

        public static void Fatal(string msg)
        {
            Log.Fatal(tag, msg);
        }

        public static void Info(string msg)
        {
            Log.Info(tag, msg);
        }

        public static void Verbose(string msg)
        {
            Log.Verbose(tag, msg);
        }

        public static void Warn(string msg)
        {
            Log.Warn(tag, msg);
        }
    }
}
