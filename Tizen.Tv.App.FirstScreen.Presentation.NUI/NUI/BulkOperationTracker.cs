/*
 * Suspends ImplNUI UI updates while one or more nested trackers live, for use in using blocks. A
 * static counter disables updates when the first tracker is created and re-enables them when the
 * last one is disposed, so for two nested trackers the count goes 1, 2, 1, 0 and only the 1 and 0
 * steps touch ImplNUI.
 */
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class BulkOperationTracker : System.IDisposable
    {
        private static int bulkOperationCount = 0;
        private readonly ImplNUI implNui;

        public BulkOperationTracker(ImplNUI implNui)
        {
            Logger.Debug("BulkOperationTracker begin");
            this.implNui = implNui;
            ++bulkOperationCount;

            if (bulkOperationCount == 1)
            {
                implNui.SetUiUpdateEnabled(false);
            }
        }

        public void Dispose()
        {
            --bulkOperationCount;

            if (bulkOperationCount == 0)
            {
                implNui.SetUiUpdateEnabled(true);
            }
            Logger.Debug("BulkOperationTracker end");
        }

        public static bool IsActive()
        {
            return bulkOperationCount > 0;
        }
    }
}
