using System.Runtime.CompilerServices;
using Tizen.TV.Logger;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// Tags every entry "UBF" and passes the caller's file, member and line, which the compiler
    /// fills in when those arguments are left out.
    /// </summary>
    static public class UBFLogger
    {
        /// <summary>
        /// Log tag string value
        /// </summary>
        private static string TAG = "UBF";

        /// <summary>
        /// Output error data with function information a.k.a backwards compatiblity
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void Log(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            // Log writes at Error level, same as E, so these messages show even where lower levels
            // are filtered out.
            InternalLog.Error(TAG, text, file, member, line);
        }

        /// <summary>
        /// Output debug data with function information
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void D(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            // Callers must not pass file, member or line explicitly, or the logged location will
            // be what they pass instead of the real call site.
            InternalLog.Debug(TAG, text, file, member, line);
        }

        /// <summary>
        /// Output information data with function information
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void I(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        /// <summary>
        /// Output warning data with function information
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void W(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            InternalLog.Warn(TAG, text, file, member, line);
        }

        /// <summary>
        /// Output error data with function information
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void E(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            InternalLog.Error(TAG, text, file, member, line);
        }

        /// <summary>
        /// Output fatal data with function information
        /// </summary>
        /// <param name="text">The text of the log.</param>
        /// <params name="[CallerFilePath]string file">The file where the log is printed (Compiler injected).</param>
        /// <params name="[CallerMemberName]string member">The method or member (properties) where the log is printed (Compiler injected).</param>
        /// <params name="[CallerLineNumber]int line">The line number of the file where the log is printed (Compiler injected).</param>
        public static void F(string text = "", [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            InternalLog.Fatal(TAG, text, file, member, line);
        }
    }
}
