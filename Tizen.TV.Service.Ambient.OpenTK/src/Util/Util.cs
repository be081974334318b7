/*
 * Logging helpers: delegate fields that pass a message, a tag and the caller's location to the
 * Tizen log, a serial variant whose E goes to the internal error log, a unit-test channel with a
 * fixed tag, and a trace-based timer for elapsed time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Tizen.Applications;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class StandardLog
    {
        public const string AMBIENT_LOG_GUI = "template-gui";
        public const string AMBIENT_LOG_DATA = "template-data";
        public const string AMBIENT_LOG_UNIT_TEST = "template-ut";

        /// <summary>
        /// The delegate's parameters carry caller-info attributes, so the compiler fills in file,
        /// member and line wherever a field such as E is invoked; the tag defaults to template-app.
        /// </summary>
        public delegate void TemplateLog(object errText, string tag = "template-app",
            [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        /// <summary>
        /// Static fields; a derived class can hide one with new, as SerialLog does for E, and calls
        /// made through that class then use the new sink.
        /// </summary>
        public static TemplateLog I = (str, tag, file, func, line) => Log.Info(tag, (string)str, file, func, line);
        public static TemplateLog W = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);
        public static TemplateLog D = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);
        public static TemplateLog E = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);
    }

    internal class TestCaseLog : StandardLog
    {
        /// <summary>
        /// Ignores the tag argument and always logs under AMBIENT_LOG_UNIT_TEST.
        /// </summary>
        public static TemplateLog UT = (str, tag, file, func, line) =>
        InternalLog.Info(AMBIENT_LOG_UNIT_TEST, (string)str, file, func, line);
    }

    internal class SerialLog : StandardLog
    {
        public static new TemplateLog E = (str, tag, file, func, line) =>InternalLog.Error(tag, (string)str, file, func, line);
    }

    internal class HWLog : StandardLog
    {
        private const int PR_TASK_PERF_USER_TRACE = 666;
        private const string HW_LOG_TAG = "[template-app]";
        private const int defaultSerialLogTagSize = 13;

        [DllImport("/usr/lib/libglib-2.0.so.0", EntryPoint = "prctl")]
        private static extern int prctl(int opt, [MarshalAs(UnmanagedType.LPStr)] string input, int size);

        public static HWLog LogTime { get { return logTime; } }
        /// <summary>
        /// One shared instance, so SetStartHWTime and PrintHWTime called on LogTime measure from
        /// the same start.
        /// </summary>
        private static HWLog logTime = new HWLog();
        public delegate void SerialLogHWClock(string msg);
        public static SerialLogHWClock H = (msg) => Tracer.TraceValue(0, HW_LOG_TAG + msg);

        public HWLog() { }
        private long startTime;
        /// <summary>
        /// A tick is 100 ns, so dividing by 1000 and then by 10 gives milliseconds: one second is
        /// 10,000,000 ticks and becomes 1000.
        /// </summary>
        public void SetStartHWTime()
        {
            startTime = DateTime.Now.Ticks / 1000 / 10;
        }

        /// <summary>
        /// Traces the milliseconds since the last SetStartHWTime, prefixed with the HW tag, through
        /// the same tracer as H.
        /// </summary>
        public void PrintHWTime(string msg)
        {
            var curTime = DateTime.Now.Ticks / 1000 / 10;
            Tracer.TraceValue(0, HW_LOG_TAG + "[Time : " + (curTime - startTime) + " ] " + msg);
        }
    }
}
