using System;

namespace MyContents.Common
{
	/// <summary>
	/// Every message carries the fixed prefix and the MYCONTENTS tag. Start, End and E all log at
	/// error level.
	/// </summary>
	public static class Logger
	{
		private static string time = "Main2019 [20190402 - 11:30]";
		private static string mycontentLogTag = "MYCONTENTS";
		//////////////////////////////////////////////////
		/// Log level, file name, function name, etc are automatically entered.(Support Tiven4.0 and after.)
		/// mycontentLogTag is the TAG used for Filtering.

		/// 1. For method tracing : Logger.Start(string text);
		public static void Start(String text) {
            Tizen.InternalLog.Error(mycontentLogTag, time + "Start: " + text);
		}
		////////////////////////////////////////////////
		/// 1. For method tracing : Logger.End(string text);
		/// Example : text ="result:5"
		public static void End(String text) {
            Tizen.InternalLog.Error(mycontentLogTag, time + "End: " + text);
		}

		////////////////////////////////////////////////
		/// 2. For Debugging : Logger.D(string text);
		/// Example : text ="J'appelle Debbug Log"
		public static void D(String text) {
            Tizen.InternalLog.Debug(mycontentLogTag, time + text);
		}
		////////////////////////////////////////////////
		/// 3. For Information Logging : Logger.I(string text);
		/// Example : text ="J'appelle Info Log"
		public static void I(String text) {
            Tizen.InternalLog.Info(mycontentLogTag, time + text);
		}

		//////////////////////////////////////////////////
		/// 4. For Error Logging : Logger.E(string text);
		/// Example : text ="J'appelle Error Log"
		public static void E(String text) {
            Tizen.InternalLog.Error(mycontentLogTag, time + text);
		}
	}
}
