/*
 * Feeds a list of NotificationInfo objects to the TV list widget as NotificationBannerView items.
 * GetItemView builds a new banner from the data at an index. UpdateItem refills an existing view
 * through ReloadView instead of creating a new one. Unloading disposes the view, and focus events
 * are passed on to the banner that receives them.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class NotiListBridge : Tizen.TV.NUI.ListBridge
    {
        public NotiListBridge(List<object> objects) : base(objects)
        {
        }

        public override void FocusChange(int FocusChange, View view, bool FlagFocused)
        {
            NotiLogger.Info($"{FocusChange} {view?.Name} {FlagFocused}");
            // Views that are not banners only get the log line; the focus change is not forwarded
            // to them.
            if (view is NotificationBannerView target)
            {
                target.FocusChange(FocusChange, view, FlagFocused);
            }
        }

        public override int GetItemHeight(int index)
        {
            // The height is measured by building a whole new banner for the index and disposing it
            // when the using block ends, so every call constructs a view.
            using (var view = this.GetItemView(index) as NotificationBannerView)
            {
                return view.Size2D.Height;
            }
        }

        public override View GetItemView(int index)
        {
            // The cast throws if the stored item is not a NotificationInfo.
            return new NotificationBannerView((NotificationInfo)GetData(index), true);
        }

        public override void UnloadItem(int index, View view)
        {
            NotiLogger.Info("UnloadItem  " + index);
            view?.Dispose();
            view = null;
        }

        public override void UnloadItemByViewType(int viewType, View view)
        {
            view?.Dispose();
        }

        public override void UpdateItem(int index, View view)
        {
            NotiLogger.Info("UpdateItem " + index);
            NotificationInfo itemInfo = GetData(index) as NotificationInfo;
            NotificationBannerView bannerView = view as NotificationBannerView;

            // The view is reused as it is and only its content is replaced with the data at the
            // new index.
            bannerView.ReloadView(itemInfo);
        }
    }
}
