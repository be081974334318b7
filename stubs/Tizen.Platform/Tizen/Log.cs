// Stands in for the TV platform: dlog, written to standard error so that standard output stays the program's dump.
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tizen
{
    public static class Log
    {
        static void Write(char level, string tag, string message, string file, string func, int line)
        {
            Console.Error.WriteLine($"{level}/{tag}: {Path.GetFileName(file)}: {func}({line}) > {message}");
        }

        public static void Verbose(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('V', tag, message, file, func, line);

        public static void Debug(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('D', tag, message, file, func, line);

        public static void Info(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('I', tag, message, file, func, line);

        public static void Warn(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('W', tag, message, file, func, line);

        public static void Error(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('E', tag, message, file, func, line);

        public static void Fatal(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Write('F', tag, message, file, func, line);
    }

    /// <summary>The platform libraries' own log.</summary>
    public static class InternalLog
    {
        public static void Debug(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Log.Debug(tag, message, file, func, line);

        public static void Info(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Log.Info(tag, message, file, func, line);

        public static void Warn(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Log.Warn(tag, message, file, func, line);

        public static void Error(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Log.Error(tag, message, file, func, line);

        public static void Fatal(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0) => Log.Fatal(tag, message, file, func, line);
    }
}
