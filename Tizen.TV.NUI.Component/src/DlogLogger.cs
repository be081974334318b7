/*
 * Sends log entries to the Tizen platform log under one fixed tag, implementing ITNLog. Print
 * prefixes the message with its level string, splits it at newline characters and writes each
 * piece as its own log entry, with the same caller member, file and line on every piece.
 */
using System;
using static Tizen.Log;

namespace Tizen.TV.NUI
{
    internal class DlogLogger : ITNLog
    {
        private string tag;

        public DlogLogger(string tag)
        {
            this.tag = tag;
        }

        public void Print(LogLevel level, string logLevelString, string s, string memberName, string filePath,
            int lineNumber, int threadId, long time)
        {
            string strLog = string.Format("{0}: {1}", logLevelString, s);
            // Splitting keeps each platform log entry on one line; "Error: a\nb" becomes "Error:
            // a" and "b", so only the first piece carries the level prefix.
            string[] logSplits = strLog.Split(new[] { '\n' });
            foreach(string line in logSplits)
            {
                PrintLine(level, line, memberName, filePath, lineNumber);
            }
        }

        private void PrintLine(LogLevel level, string message, string member, string file, int line)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    Tizen.Log.Debug(tag, message, file, member, line);
                    break;

                case LogLevel.Error:
                    Tizen.Log.Error(tag, message, file, member, line);
                    break;

                case LogLevel.Warning:
                    Tizen.Log.Warn(tag, message, file, member, line);
                    break;

                case LogLevel.Information:
                    Tizen.Log.Info(tag, message, file, member, line);
                    break;

                // Performance entries are written at the platform's error level, and any level not
                // listed here falls through to debug.
                case LogLevel.Performance:
                    Tizen.Log.Error(tag, message, file, member, line);
                    break;

                default:
                    Tizen.Log.Debug(tag, message, file, member, line);
                    break;
            }
        }
    }
}
