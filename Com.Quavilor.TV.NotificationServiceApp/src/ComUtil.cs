/*
 * Sends debug, info, warning and error messages to the Tizen internal log under one fixed tag,
 * with the calling member, file and line filled in by caller-info attributes. It also adds a
 * bool-to-int extension.
 */
using System.Runtime.CompilerServices;

namespace Com.Quavilor.TV.NotificationServiceApp
{
	static class ComUtil
	{
		public const string AppId = "com.quavilor.tv.notification-serviceapp";
		public const string LOGTAG = "NOTIFICATION_SERVICE_APP";

		/// <summary>
		/// Callers pass only the message; the compiler supplies func, file and line at each call
		/// site, and passing them explicitly overrides those values.
		/// </summary>
		public static void LOGD(string log, [CallerMemberName] string func = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
		{
			Tizen.InternalLog.Debug(LOGTAG, log, file, func, line);
		}
		public static void LOGI(string log, [CallerMemberName] string func = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
		{
			Tizen.InternalLog.Info(LOGTAG, log, file, func, line);
		}
		public static void LOGW(string log, [CallerMemberName] string func = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
		{
			Tizen.InternalLog.Warn(LOGTAG, log, file, func, line);
		}
		public static void LOGE(string log, [CallerMemberName] string func = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
		{
			Tizen.InternalLog.Error(LOGTAG, log, file, func, line);
		}

		public static int ToInt(this bool b)
		{
			return b ? 1 : 0;
		}
	}
}
