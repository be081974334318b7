/*
 * Logging helpers built from delegates that forward to the platform logs, with caller file, member
 * and line filled in by the compiler. StandardLog defines the delegate shape and its I, W, D and E
 * writers; subclasses swap in other targets, such as SerialLog's error writer and TestCaseLog's
 * unit-test writer. HWLog sends trace values and measures elapsed time from a start mark on one
 * shared instance.
 */
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.Ambient.Util
{
	internal class StandardLog
	{
		public StandardLog()
		{

		}



		/// <summary>
		/// Each writer casts its message object to string, so a non-string argument throws at the
		/// cast.
		/// </summary>
		public delegate void TemplateLog(object errText, string tag = "template-app", [CallerFilePath] string file = "", [CallerMemberName]string func = "", [CallerLineNumber] int line = 0);
		public static TemplateLog I = (str, tag, file, func, line) => Log.Info(tag, (string)str, file, func, line);
		public static TemplateLog W = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);
		/// <summary>
		/// D and E write at warning level here, like W.
		/// </summary>
		public static TemplateLog D = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);
		public static TemplateLog E = (str, tag, file, func, line) => Log.Warn(tag, (string)str, file, func, line);

		public const string AMBIENT_LOG_GUI = "template-gui";
		public const string AMBIENT_LOG_DATA = "template-data";
		public const string AMBIENT_LOG_UNIT_TEST = "template-ut";
	}

	internal class TestCaseLog : StandardLog
	{
		/// <summary>
		/// Ignores the tag argument and always uses the unit-test tag.
		/// </summary>
		public static TemplateLog UT = (str, tag, file, func, line) => InternalLog.Info(AMBIENT_LOG_UNIT_TEST, (string)str, file, func, line);
	}

	/// <remarks>
	/// Serial Logging function should not be used for actual launching
	/// </remarks>
	internal class SerialLog : StandardLog
	{
		/// <summary>
		/// Hides the base E, so SerialLog.E writes at error level through InternalLog.
		/// </summary>
		public static new TemplateLog E = (str, tag, file, func, line) => InternalLog.Error(tag, (string)str, file, func, line);
	}

	/// <summary>
	/// Logger printing Current Time
	/// </summary>
	/// <remarks>
	/// To avoid the number differences between the simultaneous Print
	/// </remarks>
	internal class HWLog : StandardLog
	{
		private const int PR_TASK_PERF_USER_TRACE = 666;

		[global::System.Runtime.InteropServices.DllImport("/usr/lib/libglib-2.0.so.0")]
		private static extern int prctl(int opt, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPStr)] string input, int size);

		private const string HW_LOG_TAG = "[template-app]";
		private long startTime;
		private const int defaultSerialLogTagSize = 13;

		// Define delegate function Serial Log
		public delegate void SerialLogHWClock(string msg);

		public static HWLog LogTime
		{
			get
			{
				return logTime;
			}
		}

		/// <summary>
		/// Sends the message, prefixed with the tag, as a trace value.
		/// </summary>
		public static HWLog.SerialLogHWClock H = (string msg) => Tizen.Tracer.TraceValue(0, HW_LOG_TAG + msg);

		/// <summary>
		/// Single shared instance handed out by LogTime; its start mark is shared by every caller.
		/// </summary>
		private static HWLog logTime = new HWLog();

		public HWLog() { }



		public void SetStartHWTime()
		{
			// Ticks count 100 ns steps, so dividing by 10 and then 1000 gives milliseconds.
			startTime = DateTime.Now.Ticks / 1000 / 10;
		}


		/// <summary>
		/// Traces the milliseconds since SetStartHWTime; without that call the start is zero and
		/// the figure is the whole tick count in milliseconds.
		/// </summary>
		public void PrintHWTime(string msg)
		{
			long endTime = DateTime.Now.Ticks / 1000 / 10;
			Tizen.Tracer.TraceValue(0, HW_LOG_TAG + "[Time : " + (endTime - startTime) + " ] " + msg);
		}

	}

}
