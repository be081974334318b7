/*
 * Runs a background loop that, every five seconds, writes the configured threshold as text to a
 * file named after the process id in a shared directory, forcing a garbage collection before each
 * write. SetMemoryThreshold checks the privilege, stores the threshold, and starts the loop only
 * on its first call. Later calls only change ThresholdSize, and the loop detects the change by
 * comparing it with its own copy of the last value written. The loop also rewrites the file
 * whenever it finds the file missing.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Application.Utility
{
    public class MemoryReclaimer
    {
        private const string platformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        [DllImport("libc")]
        private static extern int getpid();
        /// <summary>
        /// Cleared on the first SetMemoryThreshold call, so that later calls update the threshold
        /// without starting another polling task.
        /// </summary>
        private static bool isFirstSet = true;
        private static ulong ThresholdSize { get; set;}

        /// <summary>
        /// The default is 40960; the value is only stored and written as decimal text, and no unit
        /// is applied here.
        /// </summary>
        public static void SetMemoryThreshold(ulong thresholdSize = 40960)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            ThresholdSize = thresholdSize;
            if (isFirstSet)
            {
                isFirstSet = false;
                Task.Run(() => CheckFile());
            }
        }

        private static bool CheckFile()
        {
            // Copy of the last value written. A difference from ThresholdSize is what triggers a
            // rewrite after SetMemoryThreshold is called again.
            ulong currentThresholdSize = ThresholdSize;

            while (true)
            {
                try
                {
                    DirectoryInfo info = new DirectoryInfo("/opt/usr/home/owner/share/dotnet/");
                    if (!info.Exists)
                    {
                        // Creates the directory on each pass where it is missing, so the file
                        // write below has a parent directory.
                        info.Create();
                    }
                    FileInfo file = new FileInfo("/opt/usr/home/owner/share/dotnet/" + MemoryReclaimer.getpid());
                    // Rewrites when the file is absent (the first pass, or after it was removed)
                    // or when the threshold changed; otherwise the pass does nothing.
                    if (file.Exists==false || currentThresholdSize!= ThresholdSize)
                    {
                        // Collects and then waits for pending finalizers, so the work runs before
                        // the new threshold is recorded.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        currentThresholdSize = ThresholdSize;
                        using (StreamWriter sw = file.CreateText())
                        {
                            sw.WriteLineAsync(currentThresholdSize.ToString());
                        }
                    }
                }
                catch(Exception e)
                {
                    // Failures are logged with the message and stack trace, and the loop carries
                    // on after the sleep; the loop has no exit.
                    InternalLog.Error("DOTNET_GC","MemoryReclaimer - Fail to write threshold size."+ e.Message+ e.StackTrace);
                }
                // 5000 ms between polls, so a threshold change is picked up within about five
                // seconds.
                Thread.Sleep(5000);
            }
        }
    }
}
