/*
 * Static wrappers over Tizen.InternalLog at debug, error and info levels. Each one writes under a
 * single tag and puts a fixed prefix string in front of every message.
 */
using Tizen;

namespace org.tizen.musicplayer
{
    public static class Logger
    {
        static string time = "Main2018[" + "20180416" + " - " + "11:16" + "]";
        static string musicPlayerLogTag = "MUSICPLAYER";
        public static void D(string text)
        {
            Tizen.InternalLog.Debug(musicPlayerLogTag,time + text);
        }

        public static void E(string text)
        {
            Tizen.InternalLog.Error(musicPlayerLogTag, time + text);
        }
         public static void I(string text)
        {
            Tizen.InternalLog.Info(musicPlayerLogTag, time + text);
        }
    }
}
