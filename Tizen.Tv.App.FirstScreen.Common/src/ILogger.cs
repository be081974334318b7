namespace Tizen.Tv.App.FirstScreen.Common {
	/// <summary>
	/// Numeric values are fixed; DBG is 0 and EXCEPTION is 5.
	/// </summary>
	public enum LogLevel {
		DBG	= 0,
		ERR	= 1,
		WRN	= 2,
		INF	= 3,
		CKT	= 4,
		EXCEPTION = 5
	} // LogLevel

	/// <summary>
	/// Defines ILogger interface.
	///
	/// ILogger is an interface to implement a logging system.
	/// </summary>
	public interface ILogger {
		/// <summary>
		/// Receives the caller location, thread id and timestamp alongside the message.
		/// </summary>
		void Print(LogLevel level,
				string s,
				string memberName,
				string sourceFilePath,
				int sourceLineNumber,
				int threadId,
				long time);
	} // ILogger
} // Common
