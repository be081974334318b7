using Tizen;

namespace MyContents.DiskCache
{
    /// <summary>
    /// Every message carries the DISKCACHE tag and a fixed prefix. Start, End and E log at error
    /// level.
    /// </summary>
    public static class CacheLog
    {
        private static string time = "Main2019 [" + "20190306" + " - " + "11:30" + "]";
        private static string mycontentLogTag = "DISKCACHE";
        public static void Start(string text)
        {
            InternalLog.Error(mycontentLogTag,time+"Start: " + text);
        }

        public static void End(string text)
        {
            InternalLog.Error(mycontentLogTag,time+"End: " + text);
        }

        public static void D(string text)
        {
            InternalLog.Debug(mycontentLogTag,time+text);
        }

        public static void I(string text)
        {
            InternalLog.Info(mycontentLogTag,time+text);
        }

        public static void E(string text)
        {
            InternalLog.Error(mycontentLogTag,time+text);
        }
    }
}
