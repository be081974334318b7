using System.IO;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen
{
    public partial class BPIImageManager
    {
        /// <summary>
        /// Developer-mode check of a finished download: the image must be where it was saved, with
        /// the size the download reported. A file that is missing or of another size is shown in a
        /// debug toast with its package and address.
        /// </summary>
        private void CheckDebug(DownloadManager.Url url)
        {
            FileInfo file = new FileInfo(url.fullfilename);
            if (!file.Exists)
            {
                Logger.Error($"CheckDebug: {url.srcUrl} is not at {url.fullfilename}");
                BPI.GetInstance().ShowToastDebugPopup(new ToastPopup("Downloaded image is missing:" + url.packageName + " " + url.srcUrl));
            }
            else if (url.filesize > 0 && file.Length != url.filesize)
            {
                Logger.Error($"CheckDebug: {url.fullfilename} has {file.Length} bytes, {url.filesize} downloaded");
                BPI.GetInstance().ShowToastDebugPopup(new ToastPopup("Downloaded image is broken:" + url.packageName + " " + url.srcUrl));
            }
        }
    }
}
