/*
 * Sends each log record to the platform log through InternalLog, picking the InternalLog call from
 * the record's level and writing each text line as its own entry.
 */
using System;

namespace Tizen.TV.Service.CoBA.Common
{
    /**
    * @brief log dlog
    */
    internal class DlogLogger : FSLogger.ILogger
    {
        /// <summary>
        /// Stored by the constructor, but Print and PrintLine use the tag passed with each record,
        /// not this field.
        /// </summary>
        private string tag;

        public DlogLogger(string tag)
        {
            this.tag = tag;
        }

        public void Print(LogLevel level, string tag, string message, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            // Only the first line gets the time, thread and level prefix. For example, message
            // "a\nb" becomes two entries: the prefixed line ending in "a", then plain "b".
            string strmsg = string.Format("NS{0, 10}, T{1, 3} {2} {3}", time, threadId, level, message);

            // Multiline Process
            foreach (string line in strmsg.Split('\n'))
            {
                PrintLine(level, tag, line, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        private void PrintLine(LogLevel level, string tag, string message, string member, string file, int line)
        {
            // CKT goes out as Info, EXCEPTION as Error, and any other unlisted level as Debug.
            switch (level)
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
