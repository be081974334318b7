/*
 * Download listener that logs the outcome and the source URL, then tells ShazamDataManager the
 * response is done, whether or not the download succeeded.
 */
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class ShazamDownloadDone : IDownloadManagerListener
    {
        public void OnDownloadComplete(bool success, DownloadManager.Url url)
        {
            Logger.Error("OnDownloadComplete Result:" + (success ? "SUCCESS" : "FAIL") + "  URI:" + url.srcUrl);
            ShazamDataManager.Instance.NotifyResponseDone();
        }
    }
}
