/*
 * Wraps the event arguments the notification listener delivers and exposes the values the banner
 * UI reads, working most of them out on first read and caching them. The two style lookups run at
 * most once each, and a failed lookup is kept as null. Item type, value type, banner type and both
 * timeouts are then derived from the cached styles and progress data. Video info is read eagerly
 * in the constructor from the "video_info" extra data. The button list is also built on first
 * access, and only then does HasDefaultButton get its value, so Update and GetBtnAction depend on
 * that list having been read.
 */
using System;
using System.Collections.Generic;

using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Com.Quavilor.TV.NotificationApp.UI;

namespace Com.Quavilor.TV.NotificationApp.Models
{
    /// <summary>
    /// @brief Notification data bean
    /// </summary>
    /// 
    public sealed class NotificationInfo
    {
        /// <summary>
        /// Undefined (-99) marks "not yet computed" for the ItemType getter, which only ever
        /// produces None or OngoingProgress.
        /// </summary>
        public enum ItemTypeEnum
        {
            Undefined = -99,
            None = 0,
            SingleEvent = 1,
            Thumbnail = 3,
            OngoingEvent = 4,
            OngoingProgress = 5
        }

        /// <summary>
        /// Values 0 to 2 are reached by casting ProgressArgs.Category directly, so their numbers
        /// must match that category's numbering; Undefined marks "not yet computed".
        /// </summary>
        public enum ItemValueTypeEnum
        {
            Undefined = -99,
            Percent = 0,
            Time = 1,
            PendingBar = 2,
            None = 3,
        }

        /// <summary>
        /// Holds optional string fields read from a bundle; a key that is absent leaves its field
        /// with whatever TryGetItem hands back.
        /// </summary>
        public class VdDetails
        {
            public string serviceid = null;
            public string ssoId = null;
            public string notiType = null;
            public bool updateWithOutShowing = false;
            public VdDetails(Bundle vdDetails)
            {
                vdDetails.TryGetItem("service_id", out this.serviceid);
                vdDetails.TryGetItem("sso_id", out this.ssoId);
                vdDetails.TryGetItem("noti_type", out this.notiType);

                string tmp;
                // Only the presence of the key matters here; the string that is read is discarded.
                this.updateWithOutShowing = vdDetails.TryGetItem("update_without_showing", out tmp);
            }
        }

        /// <summary>
        /// Immutable pair of stream kind and URI, created only by BindVideoInfo.
        /// </summary>
        public class Video
        {
            public enum VideoType
            {
                IoT = 0,
                MM = 1
            }

            internal Video(VideoType type, string uri)
            {
                this.Type = type;
                this.Uri = uri;
            }

            public VideoType Type { get; private set; }
            public string Uri { get; private set; }
        }

        private NotificationEventArgs notificationEventArgs = null;
        private const int NOTIFICATION_REMOVE_TIME_DEFAULT = 60;
        private const int NOTIFICATION_REMOVE_TYPE_MIN = 3;
        private const int NOTIFICATION_HIDE_TYPE_MIN = 10;
        private string _notificaionType = null;

        private ItemTypeEnum _itemType = ItemTypeEnum.Undefined;
        private ItemValueTypeEnum _itemValueType = ItemValueTypeEnum.Undefined;
        private BannerViewType bannerType = BannerViewType.Undefined;

        private NotificationEventArgs.ActiveStyleArgs activeStyleArgs = null;
        private NotificationEventArgs.IndicatorStyleArgs indicatorStyleArgs = null;

        /// <summary>
        /// These flags are kept apart from the cached values, so a lookup that yields null or
        /// throws is not tried again.
        /// </summary>
        private bool isActiveStyleArgsLoaded = false;
        private bool isIndicatorStyleArgsLoaded = false;
        private List<ButtonInfo> buttons = null;

        /// <summary>
        /// -99 means "not computed yet"; the assign methods never store -99, so each timeout is
        /// resolved only once.
        /// </summary>
        private int hideTime = -99;
        private int removeTime = -99;

        public VdDetails Details { get; set; } = null;
        public bool HasDefaultButton { get; private set; } = false;

        public NotificationInfo(NotificationEventArgs e)
        {
            // Every getter below dereferences this field, so a null argument is rejected here
            // rather than later.
            this.notificationEventArgs = e ?? throw new NullReferenceException("param is null");
            // Video info is bound up front, so IsVideoNotification and BannerType can be read
            // without further lookups.
            this.BindVideoInfo();
        }

        ~NotificationInfo()
        {
            this.notificationEventArgs = null;
            // Clearing goes through the Buttons property, so a list that was never built is
            // created first, which also reads ActiveStyleArgs.
            this.Buttons.Clear();
            this.buttons = null;
            this.activeStyleArgs = null;
            this.indicatorStyleArgs = null;
            this.Details = null;
            this.VideoInfo = null;
        }

        /// <summary>
        /// @brief Get ActiveStyle Parameters
        /// </summary>
        public NotificationEventArgs.ActiveStyleArgs ActiveStyleArgs
        {
            get
            {
                // The first read calls GetStyle and marks it loaded even if the call throws;
                // callers must treat null as "no active style".
                if (!isActiveStyleArgsLoaded)
                {
                    try
                    {
                        activeStyleArgs = notificationEventArgs.GetStyle<NotificationEventArgs.ActiveStyleArgs>();
                    }
                    catch
                    { }

                    isActiveStyleArgsLoaded = true;
                }
                return activeStyleArgs;
            }
        }

        public NotificationEventArgs.ProgressArgs ProgressArgs
        {
            get
            {
                // Not cached: each read goes back to the event arguments, and null means the
                // notification carries no progress.
                return this.notificationEventArgs.Progress;
            }
        }

        /// <summary>
        /// @brief Get IndicatorStyle Parameters
        /// </summary>
        public NotificationEventArgs.IndicatorStyleArgs IndicatorStyleArgs
        {
            get
            {
                if (!isIndicatorStyleArgsLoaded)
                {
                    try
                    {
                        indicatorStyleArgs = notificationEventArgs.GetStyle<NotificationEventArgs.IndicatorStyleArgs>();
                    }
                    catch
                    { }

                    isIndicatorStyleArgsLoaded = true;
                }
                return indicatorStyleArgs;
            }
        }

        /// <summary>
        /// @brief Getter for _uid
        /// </summary>
        public int UniqueId
        {
            get
            {
                return this.notificationEventArgs.UniqueNumber;
            }
        }

        /// <summary>
        /// @brief Getter for _appID
        /// </summary>
        public string AppID
        {
            get
            {
                return this.notificationEventArgs.AppID;
            }
        }

        /// <summary>
        /// @brief Getter for _iconPath
        /// </summary>
        public string IconPath
        {
            get
            {
                return this.notificationEventArgs.Icon;
            }
        }

        /// <summary>
        /// @brief Getter for _thumbnail
        /// </summary>
        public string ThumbnailPath
        {
            get
            {
                return this.notificationEventArgs.SubIcon;
            }
        }

        /// <summary>
        /// @brief Getter for title
        /// </summary>
        public string TitleText
        {
            get
            {
                // A null or empty title is returned as a single space, so callers get a non-empty
                // string.
                if (String.IsNullOrEmpty(this.notificationEventArgs.Title))
                {
                    return " ";
                }
                return this.notificationEventArgs.Title;
            }
        }

        /// <summary>
        /// @brief Getter for description
        /// </summary>
        public string DescriptionText
        {
            get
            {
                // Same single-space substitution as TitleText.
                if (String.IsNullOrEmpty(this.notificationEventArgs.Content))
                {
                    return " ";
                }
                return this.notificationEventArgs.Content;
            }
        }

        /// <summary>
        /// @brief Getter for _visibleMode
        /// </summary>
        public bool VisibleMode
        {
            get
            {
                return this.notificationEventArgs.IsVisible;
            }
        }

        /// <summary>
        /// @brief Getter for _createTime
        /// </summary>
        public long CreateTime
        {
            get
            {
                // DateTime ticks, in 100-nanosecond units, suitable for ordering notifications by
                // creation.
                return this.notificationEventArgs.TimeStamp.Ticks;
            }
        }

        /// <summary>
        /// @brief Getter for _itemType
        /// </summary>
        public ItemTypeEnum ItemType
        {
            get
            {
                // Computed once: any progress data makes this OngoingProgress, otherwise None.
                if (this._itemType == ItemTypeEnum.Undefined)
                {
                    if (ProgressArgs != null)
                    {
                        this._itemType = ItemTypeEnum.OngoingProgress;
                    }
                    else
                    {
                        this._itemType = ItemTypeEnum.None;
                    }
                }
                return _itemType;
            }
        }

        public ItemValueTypeEnum ItemValueType
        {
            get
            {
                if (this._itemValueType == ItemValueTypeEnum.Undefined)
                {
                    if (ProgressArgs != null)
                    {
                        // The numeric category maps straight onto the enum; for example, a
                        // category of 1 yields Time.
                        this._itemValueType = (ItemValueTypeEnum)this.ProgressArgs.Category;
                    }
                    else
                    {
                        this._itemValueType = ItemValueTypeEnum.None;
                    }
                }
                return this._itemValueType;
            }
        }

        private List<ButtonInfo> Buttons
        {
            get
            {
                // Built once: one default OK button when the active style has no buttons,
                // otherwise one entry per style button, so the list holds at least one entry.
                if (this.buttons == null)
                {
                    this.buttons = new List<ButtonInfo>();
                    if (IsButtonless)
                    {
                        // Re-entering the property is harmless here because the field is already
                        // set, so it returns the same list.
                        Buttons.Add(ButtonInfo.CreateDefaultButtonInfo());
                        this.HasDefaultButton = true;
                    }
                    else
                    {
                        // Reached only when IsButtonless is false, so both ActiveStyleArgs and its
                        // Button list are non-null.
                        foreach (var btn in this.ActiveStyleArgs.Button)
                        {
                            this.buttons.Add(new ButtonInfo(btn.Text, btn.Action));
                        }
                    }
                }

                return this.buttons;
            }
        }

        private bool IsButtonless => ActiveStyleArgs == null || ActiveStyleArgs.Button == null || ActiveStyleArgs.Button.Count == 0;

        public BannerViewType BannerType
        {
            get
            {
                if (this.bannerType == BannerViewType.Undefined)
                {
                    // The order of the checks matters: progress wins over rich content. A progress
                    // notification with a thumbnail still gets Progress, and a video without
                    // progress gets Rich.
                    if (this.ItemType == ItemTypeEnum.OngoingProgress)
                    {
                        this.bannerType = BannerViewType.Progress;
                    }
                    else if (HasThumbnail || IsVideoNotification)
                    {
                        this.bannerType = BannerViewType.Rich;
                    }
                    else
                    {
                        this.bannerType = BannerViewType.Basic;
                    }
                }

                return this.bannerType;
            }
        }

        public bool IsAutoRemove
        {
            get
            {
                // Without an active style the notification is never auto-removed.
                return this.ActiveStyleArgs == null ? false : this.ActiveStyleArgs.IsAutoRemove;
            }
        }

        public int BannerHideTimeOut
        {
            get
            {
                if (hideTime == -99)
                {
                    // The result is at least NOTIFICATION_HIDE_TYPE_MIN (10), as AssignHideTime
                    // shows.
                    this.AssignHideTime();
                }

                return hideTime;
            }
        }

        public int DataRemoveTimeOut
        {
            get
            {
                if (removeTime == -99)
                {
                    // The result is at least NOTIFICATION_REMOVE_TYPE_MIN (3), as AssginRemoveTime
                    // shows.
                    this.AssginRemoveTime();
                }

                return removeTime;
            }
        }

        public int ButtonNum
        {
            get
            {
                // Reading this builds the button list and sets HasDefaultButton; the count is at
                // least 1.
                return this.Buttons.Count;
            }
        }

        public int CurrentProgressValue
        {
            get
            {
                // Any fractional part is dropped by the int cast; 0 is returned when there is no
                // progress.
                return this.ProgressArgs == null ? 0 : (int)this.ProgressArgs.Current;
            }
        }

        public int MaxProgressValue
        {
            get
            {
                return this.ProgressArgs == null ? 0 : (int)this.ProgressArgs.Max;
            }
        }

        public string SubText
        {
            get
            {
                return this.IndicatorStyleArgs == null ? null : this.IndicatorStyleArgs.SubText;
            }
        }

        public Video VideoInfo { get; private set; }

        public bool IsVideoNotification
        {
            get
            {
                return this.VideoInfo != null;
            }
        }

        public bool HasThumbnail
        {
            get
            {
                // True for any non-null, non-empty path; a whitespace-only path such as " " passes
                // the first test and counts as a thumbnail.
                return !string.IsNullOrEmpty(this.ThumbnailPath) || !string.IsNullOrWhiteSpace(this.ThumbnailPath);
            }
        }

        public void Update()
        {
            // Only a list that was already built with the default button is replaced with a fresh
            // OK button that re-reads the text resource; otherwise nothing changes.
            if (this.HasDefaultButton)
            {
                this.Buttons.Clear();
                this.Buttons.Add(new ButtonInfo(TextResources.Resources.COM_SID_OK, null));
            }
        }

        public string GetButtonText(int idx)
        {
            // idx must lie in 0..ButtonNum-1, otherwise the List indexer throws
            // ArgumentOutOfRangeException.
            return this.Buttons[idx]?.text;
        }

        public AppControl GetBtnAction(int idx)
        {
            // The default button carries no action, so null is returned whatever the index.
            if (this.HasDefaultButton)
            {
                return null;
            }
            return this.Buttons[idx]?.action;
        }

        class ButtonInfo
        {
            public string text;
            public AppControl action;

            public ButtonInfo(string text, AppControl action)
            {
                // Empty labels become a single space, like the title and description.
                this.text = string.IsNullOrEmpty(text) ? " " : text;
                this.action = action;
            }

            public static ButtonInfo CreateDefaultButtonInfo()
            {
                return new ButtonInfo(TextResources.Resources.COM_SID_OK, null);
            }
        }

        /// <summary>
        /// @brief Getter for notification type.
        /// </summary>
        private string GetNotificationType()
        {
            string ret;
            try
            {
                // Reads the "noti_type" item from the extra data of the same name; an unknown
                // value, such as "promo", falls back to "app", and so does any exception.
                ret = this.notificationEventArgs?.GetExtraData("noti_type")?.GetItem<String>("noti_type");

                switch (ret)
                {
                    case "app":
                        break;
                    case "system":
                        break;
                    case "user_requested":
                        break;
                    default:
                        ret = "app";
                        break;
                }
            }
            catch
            {
                ret = "app";
            }

            return ret;
        }

        private int GetDefaultHideTime()
        {
            // The type is looked up once and cached: "app" and "system" give 10, and
            // "user_requested" gives 60.
            if (this._notificaionType == null)
            {
                this._notificaionType = this.GetNotificationType();
            }

            switch (this._notificaionType)
            {
                case "app":
                case "system":
                    return NOTIFICATION_HIDE_TYPE_MIN;
                case "user_requested":
                    return NOTIFICATION_REMOVE_TIME_DEFAULT;
                default:
                    return NOTIFICATION_HIDE_TYPE_MIN;
            }
        }

        private void BindVideoInfo()
        {
            Bundle videoInfo;
            // No bundle or no "uri" item leaves VideoInfo null, so the notification is not treated
            // as video.
            notificationEventArgs.TryGetExtraData("video_info", out videoInfo);

            if (videoInfo == null)
            {
                return;
            }

            string uri;
            videoInfo.TryGetItem("uri", out uri);

            if (uri == null)
            {
                return;
            }

            Video.VideoType type;

            // A URI starting with "rtsp" is classed as IoT; anything else, such as a file path, is
            // MM.
            if (uri.StartsWith("rtsp"))
            {
                type = Video.VideoType.IoT;
            }
            else
            {
                type = Video.VideoType.MM;
            }

            this.VideoInfo = new Video(type, uri);
        }

        /// <summary>
        /// Without a style the default comes from the notification type; a caller value below 10 is
        /// raised to 10, so 5 becomes 10 while 30 stays 30.
        /// </summary>
        private void AssignHideTime()
        {
            if (ActiveStyleArgs == null)
            {
                NotiLogger.Debug("Set HideTimer by default");
                this.hideTime = this.GetDefaultHideTime();
            }
            else if (ActiveStyleArgs.HideTimeout < NOTIFICATION_HIDE_TYPE_MIN)
            {
                NotiLogger.Debug("Set HideTimer by default");
                this.hideTime = NOTIFICATION_HIDE_TYPE_MIN;
            }
            else
            {
                NotiLogger.Debug("Set HideTimer by caller");
                this.hideTime = ActiveStyleArgs.HideTimeout;
            }
        }

        /// <summary>
        /// Without a style the default is 60; a caller value below 3 is raised to 3, so 1 becomes 3
        /// while 20 stays 20.
        /// </summary>
        private void AssginRemoveTime()
        {
            if (ActiveStyleArgs == null)
            {
                this.removeTime = NOTIFICATION_REMOVE_TIME_DEFAULT;
            }
            else if (ActiveStyleArgs.DeleteTimeout < NOTIFICATION_REMOVE_TYPE_MIN)
            {
                this.removeTime = NOTIFICATION_REMOVE_TYPE_MIN;
            }
            else
            {
                this.removeTime = ActiveStyleArgs.DeleteTimeout;
            }
        }
    }
}
