/*
 * Sends log text to the native dlog library through P/Invoke, tagging every message "ITVS" and
 * choosing its priority from LogLevel; each public method differs only in that level.
 */
using System.Runtime.InteropServices;

internal static class Interop
{
	internal static class Libraries
	{
		public const string dloglib = "/usr/lib/libdlog.so.0.0.0";
	}

	internal static class Logger
	{
		private const string tag = "ITVS";
		private enum LogLevel : int
		{
			Verbose = 2,
			Debug   = 3,
			Info    = 4,
			Warning = 5,
			Error   = 6,
			Fatal   = 7
		}

		/// <summary>
		/// The path in Libraries.dloglib must exist on the device, or the first logging call fails
		/// to load it.
		/// </summary>
		[DllImport(Libraries.dloglib)]
		private static extern int dlog_print(int prio, string tag, string fmt, string[] args);

		public static void Debug(string debuglog)
		{
			// The message goes in as the format string with no arguments, so each "%" is doubled
			// to print literally, for example "50%" becomes "50%%".
			dlog_print((int)LogLevel.Debug, tag, debuglog.Replace("%", "%%"), null);
		}

		public static void Info(string debuglog)
		{
			dlog_print((int)LogLevel.Info, tag, debuglog.Replace("%", "%%"), null);
		}

		public static void Warning(string debuglog)
		{
			dlog_print((int)LogLevel.Warning, tag, debuglog.Replace("%", "%%"), null);
		}

		public static void Error(string debuglog)
		{
			dlog_print((int)LogLevel.Error, tag, debuglog.Replace("%", "%%"), null);
		}

		public static void Fatal(string debuglog)
		{
			dlog_print((int)LogLevel.Fatal, tag, debuglog.Replace("%", "%%"), null);
		}
	}
}
