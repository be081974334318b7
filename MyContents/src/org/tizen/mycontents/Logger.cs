/*
 * Thin static wrapper over Tizen.InternalLog. Each message is tagged with one fixed tag and
 * prefixed with a fixed marker string. Start and End log at error level with a label added.
 */
using Tizen;

namespace org.tizen.mycontents
{
    public static class Logger
    {
        static string time = "Main2018 [20180426 - 11:16]";
        static string mycontentLogTag = "MYCONTENTS";

        public static void Start(string text)
        {
            Tizen.InternalLog.Error( mycontentLogTag, time + "Start: " + text);
        }

        public static void End(string text)
        {
            Tizen.InternalLog.Error(mycontentLogTag, time + "End: " + text);
        }

        public static void D(string text)
        {
            Tizen.InternalLog.Debug(mycontentLogTag, time + text);
        }

        public static void I(string text)
        {
            Tizen.InternalLog.Info(mycontentLogTag, time + text);
        }
        
        public static void E(string text)
        {
            Tizen.InternalLog.Error(mycontentLogTag, time + text);
        }
    }
}
