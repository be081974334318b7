namespace Tizen.Tv.App.FirstScreen.Common.Manager
{
	/// <summary>
	/// Defines a interface to check whether a file apply cache delete or not.
	/// </summary>
	public interface ICheckRemoveHandler
	{
		/// <summary>
		/// Begin and End bracket a series of CheckRemove calls.
		/// </summary>
		void Begin();
		void End();
		/// <summary>
		/// Returns true when the file for url may be removed from the cache.
		/// </summary>
		bool CheckRemove(string url);
	} // ICheckRemoveHandler
} // Common.Manager
