using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    /**
    * @brief Logger for History-log
    *
    *  This is the part of history log funcationality.
    *  To find "dead spot" in code,
    *  HB will make log day by day(or session by session if your code is not restarted often)
    *
    *  How to find "dead spot" in code
    *  restart entire profile and code will generate new logs.
    *  (if your code has had some issue your code will be terminated
    *   and restart by daemon)
    *  there will be two log files
    *  1) old_session   (eg. HB_(time).txt.5)
    *  2) new_session   (eg. HB_(time).txt.6)
    *
    *    Run the "file_1st" and "file_2nd".
    *    there will be lines in file_1st and "file_2nd"
    *    find where the log has broken in old session log
    *    and see the next of broken line in new session log
    *
    *    next_line_of_broken_line_in_new_session will be the "root cause of dead spot"
    */
    internal class FileLogger : FSLogger.ILogger
    {
        private StreamWriter logwriter = null;
        private int flushcount = 0;

        /**
        * UNS-3.0 File Logger to "HB_(sec time)" file.
        */
        public FileLogger(string file)
        {
            var filename = file;

            // With the flag file present every start gets a new numbered file in /var/tmp instead
            // of truncating the previous session.
            if (File.Exists("/home/owner/share/historylog"))
            {
                // if flag file exist use alternate file to prevent file being overwriten
                string basename = file;
                string[] arr = basename.Split('/');
                if (arr.Count() > 0)
                {
                    basename = arr[arr.Count() - 1];
                }

                int i = 0;
                // Picks the lowest free number, e.g. with name.0.txt and name.1.txt present it
                // uses name.2.txt.
                while (true)
                {
                    filename = string.Format("/var/tmp/{0}.{1}.txt", basename, i);
                    if (!File.Exists(filename))
                    {
                        break;
                    }

                    i++;
                }
            }

            // retry
            for (int retry = 0; retry < 10; retry++)
            {
                try
                {
                    // FileMode.Create truncates an existing file; FileShare.Read lets the log be
                    // read while it is written.
                    var fileStream = File.Open(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    logwriter = new StreamWriter(fileStream);
                    logwriter.AutoFlush = false;
                    break;
                    // StreamWriter is a file-descripting class
                    // in other words, if your code is terminated without closing "logwriter"
                    // it will generate a "memory leaking" error in kernel level
                    // so, you must close it when your code is shutdown normally or unormally(daemon will call KILL)
                }
                catch (Exception e) when ((e is IOException) || (e is global::System.UnauthorizedAccessException))
                {
                    logwriter = null;

                    // add counter to make unique name if match error occurs
                    filename = file + retry.ToString();
                    continue;
                }
            }
        }

        /**
        * @brief Write a log
        *
        * @param level   log level
        * @param tag   Log category
        * @param s   log string
        * @param memberName  function name, mac:__func__
        * @param sourceFilePath  source file, mac:__func__+__file__
        * @param sourceLineNumber   source line number, __LINE__
        * @param threadId   thread id
        * @param time   nsec time
        */
        public void Print(LogLevel level, string tag, string s, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            if (logwriter == null)
            {
                return;
            }

            string fullPath = sourceFilePath;
            string shortPath = fullPath.Split('\\', '/').Last();

            string strmsg = string.Format("NS{0, 10}, T{1, 3} {2,-30}: {3,-20} ({4,5}) {5} {6}", time, threadId, shortPath, memberName, sourceLineNumber, level, s);

            // reduce lock/unlock timing
            try
            {
                var wait = TimeSpan.FromMilliseconds(500); // wait max 0.5 s
                // Locks on the writer itself; if another thread holds it longer than 0.5 sec the
                // line is silently dropped.
                if (Monitor.TryEnter(logwriter, wait))
                {
                    try
                    {
                        flushcount++;
                        logwriter.WriteLine(strmsg);
                        // Flushes every 11 lines, so up to 10 lines can be lost if the process is
                        // killed.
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
                FSLogger.Debug("Can't write : " + e.Message);
            }
        }
    }
}
