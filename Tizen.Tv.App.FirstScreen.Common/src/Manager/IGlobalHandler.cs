namespace Tizen.Tv.App.FirstScreen.Common.Manager
{
	/// <summary>
	/// Defines a listener interface for download manager.
	/// </summary>
	public interface IGlobalHandler
	{
		/// <summary>
		/// Reports the end of a download for url and whether it succeeded.
		/// </summary>
		void OnDownloadComponet(DownloadManager.Url url, bool success);
		void OnRemove(string url);
	} // IGlobalHandler
} // Common.Manager
