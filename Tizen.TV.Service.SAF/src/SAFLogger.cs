/*
 * Sends log text to InternalLog under one fixed tag, with one method per level. Caller-info
 * attributes fill in the file, member and line at each call site, so callers pass only the text.
 * Log writes at the Error level, the same as E, so routine messages sent through Log across this
 * library show up as errors.
 */
namespace Tizen.TV.Service.SAF
{
	public class SAFLogger
	{
		/// <summary>
		/// One tag is shared by every level, so all messages from this library can be filtered
		/// together.
		/// </summary>
		static string TAG = "SAF#";

		/// <summary>
		/// The optional parameters normally come from the call site; passing them explicitly
		/// overrides the reported location.
		/// </summary>
		public static void Log(string text,
	   	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	   	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	   	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
	   {
	         InternalLog.Error(TAG, text, file, member, line);
	   }

		public static void D(string text,
	  	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	  	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	  	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
		{
			 InternalLog.Debug(TAG, text, file, member, line);
		}

		public static void I(string text,
	   	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	   	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	   	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
	   {
			  InternalLog.Info(TAG, text, file, member, line);
	   }

	   public static void W(string text,
	   	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	   	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	   	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
	   {
	         InternalLog.Warn(TAG, text, file, member, line);
	   }

	   public static void E(string text,
	   	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	   	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	   	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
	   {
	         InternalLog.Error(TAG, text, file, member, line);
	   }

	   public static void F(string text,
	   	[global::System.Runtime.CompilerServices.CallerFilePath] string file = "",
	   	[global::System.Runtime.CompilerServices.CallerMemberName] string member = "",
	   	[global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
	   {
	         InternalLog.Fatal(TAG, text, file, member, line);
	   }
	}
}
