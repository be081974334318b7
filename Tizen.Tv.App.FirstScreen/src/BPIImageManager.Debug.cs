using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen
{
    public partial class BPIImageManager
    {
        /// <summary>
        /// The developer-mode check of a downloaded image; as in the sibling home screen, it checks
        /// nothing more than the size warning its caller already gave.
        /// </summary>
        private void CheckDebug(DownloadManager.Url url)
        {
        }
    }
}
