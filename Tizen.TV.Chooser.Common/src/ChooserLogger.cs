/*
 * Routes the chooser's log output to InternalLog under a shared tag. The Log overloads and
 * LogObjectDump carry the DEBUG conditional, so calls to them are dropped, arguments and all, from
 * callers built without that symbol. D, I, W, E and F have no such attribute and always log at
 * their own priority. Every Log overload turns its value into a string and passes it, with the
 * caller's file, member and line, to CallDebugLogger.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class ChooserLogger
    {
        /// <summary>
        /// Public and mutable, so a new value applies to every later log line from this class.
        /// </summary>
        public static string TAG = "CHOOSER#";

        /// <summary>
        /// Starts at 0 and counts up by one, so LOG_PRIO_MAX is 9. The Log overloads accept a
        /// level, but CallDebugLogger does not use it; only LogObjectDump forwards it.
        /// </summary>
        public enum LogLevel
        {
            LOG_UNKNOWN = 0,
            LOG_DEFAULT,
            LOG_VERBOSE,
            LOG_DEBUG,
            LOG_INFO,
            LOG_WARN,
            LOG_ERROR,
            LOG_FATAL,
            LOG_SILENT,
            LOG_PRIO_MAX
        };

        /// <summary>
        /// CallerFilePath, CallerMemberName and CallerLineNumber are filled in at each call site,
        /// so callers pass only the value and, optionally, a level.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(char value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(decimal value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(double value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(float value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(int value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(uint value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(long value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(ulong value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        [Conditional("DEBUG")]
        public static void Log(bool value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value.ToString(), level, file, member, line);
        }

        /// <summary>
        /// A null object logs an empty message instead of calling ToString on null.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(object value, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            if (value == null)
            {
                CallDebugLogger("", level, file, member, line);
            }
            else
            {
                CallDebugLogger(value.ToString(), level, file, member, line);
            }
        }

        /// <summary>
        /// A null buffer gives an empty string through the string constructor.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(char[] buffer, LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(new string(buffer), level, file, member, line);
        }

        /// <summary>
        /// This is the only overload whose value has a default, so a bare Log() call binds here and
        /// records just the caller's location with an empty message. A string argument also picks
        /// this overload over the object one.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(string value = "", LogLevel level = LogLevel.LOG_ERROR, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            CallDebugLogger(value, level, file, member, line);
        }

        /// <summary>
        /// Unlike Log, this sends the dump to DebugLogger with its own tag and the given level
        /// rather than through CallDebugLogger.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogObjectDump(string value, string tag = "APP#_OBJECTDUMP", LogLevel level = LogLevel.LOG_ERROR)
        {
            DebugLogger.LogObjectDump(value, tag, level);
        }

        #region functions internal
        /// <summary>
        /// Every Log overload ends here and writes at error priority through InternalLog.Error,
        /// whatever level was passed.
        /// </summary>
        static void CallDebugLogger(string value, LogLevel level, string file, string member, int line)
        {
            InternalLog.Error(TAG, value, file, member, line);
        }
        #endregion

        #region Functions External

        /// <summary>
        /// These are not conditional, so they remain in every build. D, I, W, E and F write at
        /// debug, info, warn, error and fatal priority respectively.
        /// </summary>
        public static void D(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Debug(TAG, text, file, member, line);
        }

        public static void I(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void W(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Warn(TAG, text, file, member, line);
        }

        public static void E(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Error(TAG, text, file, member, line);
        }

        public static void F(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Fatal(TAG, text, file, member, line);
        }

        #endregion
    }
}
