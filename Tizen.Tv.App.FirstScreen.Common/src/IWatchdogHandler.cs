namespace Tizen.Tv.App.FirstScreen.Common {
	/// <summary>
	/// Defines a handler
	/// </summary>
	public interface IWatchdogHandler {
		/// <summary>
		/// Called when the watchdog detects a deadlock.
		/// </summary>
		void OnDeadlock();
	} // IWatchdogHandler
} // Common
