/*
 * Collects the toolkit's log output into one shared logger held in a static field and built once
 * with a fixed tag. Each public method fixes a level and its one-letter string. A single private
 * method then adds the thread and time details before handing the call to the logger. Because the
 * logger sits behind an interface, where the output goes depends only on which implementation that
 * field holds.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Values run from 0 (Verbose) to 5 (Performance) in declaration order, with Performance after
    /// Error.
    /// </summary>
    internal enum LogLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Performance
    };

    /// <summary>
    /// Implementations receive the level twice, as the enum and as its letter, along with the
    /// caller's member, file, line, thread id and timestamp.
    /// </summary>
    internal interface ITNLog
    {
        void Print(LogLevel level, string logLevelString, string s, string memberName, string filePath, int lineNumber, int threadId, long time);
    }

    /// <summary>
    /// The toolkit's log: each call goes to the logger with its level, the caller's member, file and
    /// line, the thread and the time.
    /// </summary>
    internal static class TNLog
    {
        private const string TAG = "TV.NUI";

        /// <summary>
        /// Built by the static initializer, so every log call in the process goes through this one
        /// instance.
        /// </summary>
        private static ITNLog logger = new DlogLogger(TAG);

        /// <summary>
        /// Returns its argument unchanged, so a null message stays null.
        /// </summary>
        public static string Format(string s)
        {
            return s;
        }

        /// <summary>
        /// The compiler fills the caller attributes at each call site, so callers pass only the
        /// message; passing them explicitly overrides those values.
        /// </summary>
        public static void V(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Verbose, "V", s, memberName, filePath, lineNumber);
        }

        public static void D(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Debug, "D", s, memberName, filePath, lineNumber);
        }

        public static void I(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Information, "I", s, memberName, filePath, lineNumber);
        }

        public static void W(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Warning, "W", s, memberName, filePath, lineNumber);
        }

        public static void E(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Error, "E", s, memberName, filePath, lineNumber);
        }

        public static void P(string s, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Performance, "P", s, memberName, filePath, lineNumber);
        }

        /// <summary>
        /// Stopwatch.GetTimestamp returns raw ticks of the high-resolution counter, not wall-clock
        /// time; divide by Stopwatch.Frequency to get seconds.
        /// </summary>
        private static void Print(LogLevel level, string levelString, string s, string memberName, string filePath, int lineNumber)
        {
            logger.Print(level, levelString, s, memberName, filePath, lineNumber, global::System.Environment.CurrentManagedThreadId, Stopwatch.GetTimestamp());
        }
    }
}
