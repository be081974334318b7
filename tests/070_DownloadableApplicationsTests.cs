using System;
using Tizen.TV.DownloadableApplications;
using Xunit;
using Events = Tizen.TV.DownloadableApplications.AppManager.CallBackEventType;
using Errors = Tizen.TV.DownloadableApplications.AppManager.ErrorCodeEnum;

namespace Tests
{
    public class DownloadableApplicationsTests
    {
        [Theory]
        [InlineData(Events.WAS_EVENT_DOWNLOAD_FAILED, Errors.ErrDownloadApp, AppManager.SyncResult.SyncDownloadFail)]
        [InlineData(Events.WAS_EVENT_UNINSTALL_SUCCESS, Errors.ErrNone, AppManager.SyncResult.SyncUnInstallSuccess)]
        [InlineData(Events.WAS_EVENT_MULTI_UNINSTALL_COMPLETE, Errors.ErrNone, AppManager.SyncResult.SyncSuccess)]
        [InlineData(Events.WAS_EVENT_MULTI_UNINSTALL_COMPLETE, Errors.ErrAppSyncNetworkError, AppManager.SyncResult.SyncFail)]
        public void SyncCallbackRaisesItsResult(Events type, Errors error, AppManager.SyncResult expected)
        {
            AppManager.SyncResultEventArgs got = null;
            AppManager.SyncEventHandler handler = (s, e) => got = e;
            Bridge.Instance.SyncResultNotify += handler;
            Bridge.Instance.syncResulthandler("id", type, 40, error, IntPtr.Zero);
            Bridge.Instance.SyncResultNotify -= handler;
            Assert.Equal((expected, "id", 40, error), (got.Result, got.StoreId, got.Progress, got.ErrorCode));
        }
    }
}
