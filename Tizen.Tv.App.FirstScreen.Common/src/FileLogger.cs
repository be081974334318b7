/*
 * Writes formatted log lines to a file opened at construction, falling back to numbered file names
 * when the first cannot be opened. Print takes a lock on the writer with a 500 ms timeout, so
 * concurrent callers are serialized. A caller that cannot get the lock in time loses its line
 * without any error. Output is buffered and flushed only every eleventh line.
 */
using System;
using System.IO;
using System.Threading;
using System.Linq;

namespace Tizen.Tv.App.FirstScreen.Common
{
    internal class FileLogger : ILogger
    {
        private StreamWriter logwriter = null;
        private int flushcount = 0;

        /// <summary>
        /// Tries up to 10 names. The first is file itself, and each failure picks file plus the
        /// failed attempt's index. For a base "log" the order is log, log0, log1 … log8. If every
        /// attempt throws, logwriter stays null and Print writes nothing.
        /// </summary>
        public FileLogger(string file)
        {
            string filename = file;
            for (int count = 0; count < 10;++count)
            {
                try
                {
                    logwriter = new StreamWriter(File.Open(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                    logwriter.AutoFlush = false;

                }
                catch (IOException)
                {
                    logwriter = null;
                    filename = file + count;
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    logwriter = null;
                    filename = file + count;
                    continue;
                }

                // Leaves the retry loop on the first successful open.
                return;
            }
        }
        public void Print(LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            if(logwriter == null)
            {
                return;
            }

            // Keeps only the last segment of the path, splitting on either slash style.
            string filename = sourceFilePath.Split('\\', '/').Last();
            string message = String.Format("NS{0, 10}, T{1, 10} {2,-30}: {3,-20} ({4,5}) {5} {6}", time, threadId, filename, memberName, sourceLineNumber, level.ToString(), s);

            try
            {
                TimeSpan opTimeSpan = TimeSpan.FromMilliseconds(500);
                if(Monitor.TryEnter(logwriter, opTimeSpan))
                {
                    try
                    {
                        // The count is raised before the check, so the flush happens on the 11th
                        // write since the last flush.
                        flushcount++;
                        logwriter.WriteLine(message);
                        if (flushcount > 10)
                        {
                            logwriter.Flush();
                            flushcount = 0;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(logwriter);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a disposed or faulted writer, is reported through Logger
                // instead of reaching the caller.
                Logger.Debug($"Can't write : {e.Message}");
            }
        }
    }
}
