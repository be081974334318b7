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

    internal interface ITNLog
    {
        void Print(LogLevel level, string logLevelString, string s, string memberName, string filePath, int lineNumber, int threadId, long time);
    }
}
