/*
 * Forwards log records to the platform log through InternalLog under the tag given at
 * construction, splitting multi-line messages so each line becomes its own entry and mapping each
 * LogLevel to a matching InternalLog severity.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Common
{
    class DlogLogger : ILogger
    {
        string tag;

        public DlogLogger(string tag)
        {
            this.tag = tag;
        }


        public void Print(LogLevel level, string message, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            // Only time, thread id and level go into the text; file, member and line are passed to
            // InternalLog as separate arguments.
            string temp = String.Format("NS{0, 10}, T{1, 10} {2} {3}",
                time, threadId, level.ToString(), message);

            // Each line becomes its own entry; e.g. a message "A\nB" logs the prefixed text ending
            // in A and then a bare "B", so only the first line carries the prefix.
            string[] lines = temp.Split('\n');

            foreach (string Line in lines)
                PrintLine(level, Line, memberName, sourceFilePath, sourceLineNumber);

        }


        private void PrintLine(LogLevel level, string message, string member, string file, int line)
        {
            // CKT shares Info and EXCEPTION shares Error; any other level falls back to Debug.
            switch ( level )
            {
                case LogLevel.DBG:
                    InternalLog.Debug(tag, message, file, member, line);
                    break;
                case LogLevel.ERR:
                    InternalLog.Error(tag, message, file, member, line);
                    break;
                case LogLevel.WRN:
                    InternalLog.Warn(tag, message, file, member, line);
                    break;

                case LogLevel.INF:
                    InternalLog.Info(tag, message, file, member, line);
                    break;
                case LogLevel.CKT:
                    InternalLog.Info(tag, message, file, member, line);
                    break;
                case LogLevel.EXCEPTION:
                    InternalLog.Error(tag, message, file, member, line);
                    break;
                default:
                    InternalLog.Debug(tag, message, file, member, line);
                    break;
            }
        }
    }
}
