using Tizen;
using System.Diagnostics;


namespace MyContents.Musicplayer
{
    /// <summary>
    /// Thin wrapper over the Tizen log so every entry shares one tag and one fixed prefix.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Prepended to every message, so log lines from this build can be told apart by this
        /// prefix.
        /// </summary>
        private static string time = "Main2019[20190402 - 11:30]";
        private static string musicPlayerLogTag = "MUSICPLAYER";

        public static void D(string text)
        {
            Tizen.Log.Debug(musicPlayerLogTag, time + text);
        }

        public static void E(string text)
        {
            Tizen.Log.Error(musicPlayerLogTag, time + text);
        }

        public static void I(string text)
        {
            Tizen.Log.Info(musicPlayerLogTag, time + text);
        }
    }
}
