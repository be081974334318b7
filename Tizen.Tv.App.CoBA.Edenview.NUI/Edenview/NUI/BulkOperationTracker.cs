/*
 * Counts nested bulk operations in a static counter, turning UI updates off when the first tracker
 * is created and back on when the last one is disposed. Each tracker should be disposed exactly
 * once, for example through a using block.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class BulkOperationTracker : IDisposable
    {
        // not thread safe
        private static int bulkOperationCount = 0;

        private readonly ImplNUI implNui;

        public BulkOperationTracker(ImplNUI implNui)
        {
            FSLogger.Debug("BulkOperationTracker begin");
            this.implNui = implNui;
            bulkOperationCount++;
            if (bulkOperationCount == 1)
            {
                implNui.SetUiUpdateEnabled(false);
            }

        }

        public void Dispose()
        {
            bulkOperationCount--;
            if (bulkOperationCount == 0)
            {
                implNui.SetUiUpdateEnabled(true);
            }
            FSLogger.Debug("BulkOperationTracker end");
        }

        public static bool IsActive()
        {
            return bulkOperationCount > 0;
        }
    }
}
