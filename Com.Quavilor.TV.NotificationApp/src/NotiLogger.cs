/*
 * Thin wrappers that send messages to the platform log under one fixed tag at debug, info, warning
 * or error level. The caller-info attributes make the compiler fill in the calling file, member
 * and line, so callers pass only the message.
 */
using System.Runtime.CompilerServices;

namespace Com.Quavilor.TV.NotificationApp
{
  internal class NotiLogger
    {
        public const string LOGTAG = "NOTIFICATION_UI_APP";

        public static void Debug(string log, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Debug(LOGTAG, log, file, func, line);
        }

        public static void Info(string log, [CallerFilePath]string file = "",
            [CallerMemberName]string func = "", [CallerLineNumber]int line = 0)
        {
            Tizen.Log.Info(LOGTAG, log, file, func, line);
        }

        public static void Warn(string log, [CallerFilePath]string file = "",
            [CallerMemberName]string func = "", [CallerLineNumber]int line = 0)
        {
            Tizen.Log.Warn(LOGTAG, log, file, func, line);
        }

        public static void Error(string log, [CallerFilePath]string file = "",
            [CallerMemberName]string func = "", [CallerLineNumber]int line = 0)
        {
            Tizen.Log.Error(LOGTAG, log, file, func, line);
        }
    }
}
