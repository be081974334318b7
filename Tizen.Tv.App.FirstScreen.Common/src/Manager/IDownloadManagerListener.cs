/*
 * Reports whether a download succeeded, together with its url.
 */
namespace Tizen.Tv.App.FirstScreen.Common.Manager {
	public interface IDownloadManagerListener {
		void OnDownloadComplete(bool success, DownloadManager.Url url);
	} // IDownloadManagerListener
} // Common.Manager
