namespace Tizen.TV.Service.CoBA.Common
{
	/// @brief Interface for watchdog handlers.
	public interface IWatchdogHandler
	{
		/// @brief Notifies deadlock of this process.
		void OnDeadlock();
	}
}
