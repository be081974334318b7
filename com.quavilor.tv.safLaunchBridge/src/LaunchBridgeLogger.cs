/*
 * Sends messages to the Tizen platform log under one fixed tag, adding the caller's file, member
 * and line.
 */
using System.Runtime.CompilerServices;


namespace com.quavilor.tv.safLaunchBridge
{
    public class LaunchBridgeLogger
    {
		private const string LogTag = "safLaunchBridge";
		/// <summary>
		/// Callers pass only the message, because the compiler fills in the three caller-info
		/// defaults at each call site. Log and Info both write at info level.
		/// </summary>
		public static void Log(string value = "", [CallerFilePath] string file = "",[CallerMemberName] string member = "" ,[CallerLineNumber] int line = 0)
		{
			Tizen.Log.Info(LogTag, value, file, member, line);
		}

		public static void Info(string value = "", [CallerFilePath] string file = "",[CallerMemberName] string member = "" ,[CallerLineNumber] int line = 0)

		{

			Tizen.Log.Info(LogTag, value, file, member, line);

		}


		public static void Warning(string value = "", [CallerFilePath] string file = "",[CallerMemberName] string member = "" ,[CallerLineNumber] int line = 0)

		{

			Tizen.Log.Warn(LogTag, value, file, member, line);

		}


		public static void Fatal(string value = "", [CallerFilePath] string file = "",[CallerMemberName] string member = "" ,[CallerLineNumber] int line = 0)

		{

			Tizen.Log.Fatal(LogTag, value, file, member, line);

		}

    }
}
