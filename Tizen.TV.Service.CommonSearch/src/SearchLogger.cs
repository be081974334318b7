/*
 * Sends log text to Tizen's InternalLog under one shared tag, at the level chosen by the method
 * called, while the compiler fills in the caller's file path, member name and line number through
 * the caller-info attributes. Log and E both write at error level, and D, I, W and F write at
 * debug, info, warn and fatal.
 */
using System.Runtime.CompilerServices;
using Tizen;

namespace Tizen.TV.Service.CommonSearch
{
    public class SearchLogger
    {
        /// <summary>
        /// All levels use this one tag, so every message from this class can be filtered together.
        /// </summary>
        private static string TAG = "SearchAll";

        /// <summary>
        /// Callers pass only the text and leave the optional parameters out, which lets the
        /// compiler supply the call site.
        /// </summary>
        public static void Log(string text, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Error(TAG, text, file, member, line);
        }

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
    }
}
