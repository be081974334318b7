/*
 * Measures repeated timed runs. Each Start/Stop pair times one run with a Stopwatch and adds it to
 * a running total and count, and the average is derived from these. LoggingPerfStopwatch adds a
 * name and writes these figures to the debug log after stopping.
 */
using System.Diagnostics;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class PerfStopwatch
    {
        private readonly Stopwatch stopwatch = new Stopwatch();
        private int iterationCount = 0;
        private double totalMs = 0;

        /// <summary>
        /// Mean milliseconds per completed run, or 0 before any run finishes, so there is no
        /// division by zero. Example: runs of 10 ms and 30 ms give 40 / 2 = 20.
        /// </summary>
        public double GetAverage()
        {
            return iterationCount != 0 ? totalMs / iterationCount : 0;
        }
        public void Start()
        {
            // Reset clears only the current run, so the accumulated total and count carry over
            // across runs.
            stopwatch.Reset();
            stopwatch.Start();
        }

        public double Stop()
        {
            // A Stop without a running measurement returns 0 and counts nothing.
            if (!stopwatch.IsRunning)
            {
                return 0;
            }
            stopwatch.Stop();
            iterationCount++;
            totalMs += stopwatch.Elapsed.TotalMilliseconds;
            return stopwatch.Elapsed.TotalMilliseconds;
        }

        public double GetTotal()
        {
            return totalMs;
        }

        public int GetInterations()
        {
            return iterationCount;
        }

        public void Reset()
        {
            stopwatch.Reset();
            iterationCount = 0;
            totalMs = 0;
        }
    }

    class LoggingPerfStopwatch : PerfStopwatch
    {
        private readonly string name;

        public LoggingPerfStopwatch(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns null when disabled, so callers must check for null before stopping.
        /// </summary>
        public static LoggingPerfStopwatch StartNew(string name, bool enabled)
        {
            if (enabled)
            {
                var w = new LoggingPerfStopwatch(name);
                w.Start();
                return w;
            }
            return null;
        }

        public void StopAndPrintTotal()
        {
            Stop();
            Logger.Debug($"{name} done. Total {GetTotal()}, avg = {GetAverage()}, iters = {GetInterations()}");
        }

        public void StopAndPrintLast()
        {
            var thisMs = Stop();
            Logger.Debug($"{name} done. Last {thisMs} ms, avg = {GetAverage()}, iters = {GetInterations()}");
        }
    }
}
