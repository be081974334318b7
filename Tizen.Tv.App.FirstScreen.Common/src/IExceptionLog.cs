namespace Tizen.Tv.App.FirstScreen.Common
{
	/// <summary>
	/// Defines a handler for writing debug information.
	///
	/// The debug information is added to normal exception message.
	/// </summary>
	public interface IExceptionLog
	{
		/// <summary>
		/// Handler for registered to generate extra debugging information.
		/// </summary>
		/// <returns>The debug information</returns>
		string DebugInfo();
	} // IExceptionLog
} // Common
