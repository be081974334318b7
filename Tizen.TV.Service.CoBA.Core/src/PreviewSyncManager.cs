/*
 * Singleton wrapper whose Start and Stop turn preview syncing on and off through PreviewManager,
 * logging each call.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class PreviewSyncManager : Singleton<PreviewSyncManager>
    {
        public void Start()
        {
            FSLogger.Debug("");
            PreviewManager.EnableSync();
        }

        public void Stop()
        {
            FSLogger.Debug("");
            PreviewManager.DisableSync();
        }
    }
}
