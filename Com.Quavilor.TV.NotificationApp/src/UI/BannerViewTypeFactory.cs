/*
 * Chooses the banner layout for a notification by checking its item type, thumbnail path and video
 * info. The first matching test wins, so the order of the checks decides the result when several
 * properties are set.
 */
using Com.Quavilor.TV.NotificationApp.Models;

#pragma warning disable CS1591

namespace Com.Quavilor.TV.NotificationApp.UI
{
    class BannerViewTypeFactory
    {
        public static BannerViewType GetViewType(NotificationInfo info)
        {
            NotiLogger.Debug(info.ItemType.ToString());
            NotiLogger.Debug(info.ItemValueType.ToString());

            // The progress check comes first, so an OngoingProgress item that also has a thumbnail
            // or video is still shown as Progress.
            if (info.ItemType == NotificationInfo.ItemTypeEnum.OngoingProgress)
            {
                return BannerViewType.Progress;
            }
            else if ((info.ItemType == NotificationInfo.ItemTypeEnum.Thumbnail
                    || !string.IsNullOrEmpty(info.ThumbnailPath) || !string.IsNullOrWhiteSpace(info.ThumbnailPath))
                    || info.VideoInfo != null)
            {
                NotiLogger.Debug("ViewType : Rich");
                return BannerViewType.Rich;
            }
            else
            {
                NotiLogger.Debug("ViewType : Basic");
                return BannerViewType.Basic;
            }
        }
    }
}
