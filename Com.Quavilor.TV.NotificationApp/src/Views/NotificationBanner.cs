/*
 * Shows one notification as an on-screen banner and keeps it in step with add, update, delete,
 * timeout, exit-key, pause and rotation events. Each new or replacing notification goes through
 * CreateBannerView, which releases any previous NotificationBannerView, builds a new one from the
 * current info, positions it and plays its appear animation. A 500 ms one-shot timer started there
 * runs OnAfterBannerShow, which sets up the view-all button, plays the first-entry voice guide and
 * logs the show event. The info and bannerView fields are shared by every handler, and OnDestroy
 * clears info at its end. Closing paths pass a KPILogger.CloseType hint that OnDestroy reads to
 * log the close and to decide whether the notification is deleted from the data controller.
 */
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI;
using Com.Quavilor.TV.NotificationApp.Voice;
using Tizen.TV.NUI;
using Tizen.Applications.NotificationEventListener;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    internal class NotificationBanner : NotificationView
    {
        /// <summary>
        /// Current on-screen view; null until the first view is created, and replaced whenever a
        /// new notification is shown.
        /// </summary>
        public NotificationBannerView bannerView = null;
        /// <summary>
        /// Notification being shown or about to be shown; handlers overwrite it before rebuilding
        /// the view, and OnDestroy sets it to null.
        /// </summary>
        public NotificationInfo info = null;
        /// <summary>
        /// One-shot timer that defers OnAfterBannerShow by 500 ms after a view is created; null
        /// when nothing is pending.
        /// </summary>
        private Timer delayTimer = null;

        /// <summary>
        /// The base gets the name "Banner" and the timeout scaled by 1000, e.g. a BannerHideTimeOut
        /// of 5 becomes 5000, the same scaling later passed to ChangeHideTime.
        /// </summary>
        public NotificationBanner(NotificationInfo info)
            : base("Banner", info.BannerHideTimeOut * 1000, true)
        {
            this.info = info;
        }

        /// <returns>The banner view that is shown on screen.</returns>
        public override View GetUIView()
        {
            return bannerView;
        }

        /// Event Method [Notification Added]
        ///
        /// Called when new notification event was occurred.
        /// Only one additional notification allowed when current banner is displayed
        /// Since, the count of realtime noti badge in help floater does not increase event though additional one is queued.
        /// To increase the badge count, additional banner does not be displayed until current banner is faded away.
        /// So this method wait until the animation finish, then the additional noti view is create.
        public override void OnNotificationAdded(NotificationInfo info)
        {
            // Stored first so that OnPostNotificationAdded, whether it runs now or after the
            // disappear animation, builds the view from the new notification.
            this.info = info;
            AppStatus.IsNewNotification = true;

            if (bannerView == null)
            {
                OnPostNotificationAdded();
                return;
            }

            // Cancels a pending delayed show so it does not run against the view that is about to
            // fade out.
            UnsetDelayTimer();
            // AfterHide chains creation of the next banner to the end of the disappear animation;
            // OnDestroy checks this callback to avoid tearing down during the hand-over.
            bannerView.AfterHide = OnPostNotificationAdded;
            // Detaching the click handler keeps a button press during the fade from closing this
            // banner.
            bannerView.ButtonClick -= OnButtonClicked;
            bannerView.Disappear();
        }

        public void OnPostNotificationAdded()
        {
            if ((this == null) || (info == null))
            {
                NotiLogger.Error("missing instance !!");
                return;
            }

            CreateBannerView();
            // Focus is taken only when the view manager's current view is this banner, so a banner
            // built behind another view does not pull focus.
            if (ViewManager.Instance.Current?.Name == Name)
            {
                SetFocus();
            }
        }

        public override void OnNotificationUpdated(NotificationInfo info)
        {
            this.info = info;

            // A missing view or a different UniqueId is handled as a new notification through the
            // add path rather than as an in-place update.
            if (bannerView == null || !bannerView.info.UniqueId.Equals(info.UniqueId))
            {
                NotiLogger.Error("add new banner");
                OnPostNotificationAdded();
                return;
            }

            var bannerType = info.BannerType;

            // UpdateInfo in place is used only when both the old and new banners are Progress; any
            // other type, or a change of type, reloads the whole view.
            if (bannerType == BannerViewType.Progress && bannerType == bannerView.info.BannerType)
            {
                NotiLogger.Error("updateInfo");
                bannerView.UpdateInfo(info);
            }
            else
            {
                NotiLogger.Error("ReloadView");
                bannerView.ReloadView(info);
            }

            // Opacity is forced back to 1 so the updated banner is fully visible whatever opacity
            // it had.
            bannerView.Opacity = 1;

            bannerView?.InitViewAllButton();

            // Focus is restored only when nothing holds it and this banner is the current view.
            if (FocusManager.Instance.GetCurrentFocusView() == null)
            {
                if (ViewManager.Instance.Current?.Name == Name)
                {
                    SetFocus();
                }
            }

            // The hide time is set from the updated notification's timeout, so an update can
            // lengthen or shorten how long the banner stays.
            ViewManager.Instance.ChangeHideTime(info.BannerHideTimeOut * 1000);
        }

        /// Event Method [Notificaiton Deleted]
        ///
        /// Called when the notification was deleted.
        /// Only unit or object can be deleted regardless the type of notification.
        public override void OnNotificationDeleted(int uid)
        {
            // Deleting the shown notification closes with a null hint, which OnDestroy logs as Etc
            // and so does not delete it again; deleting another one only refreshes the view-all
            // button, whose count may have changed.
            if (uid == info.UniqueId)
            {
                NotiLogger.Info("CurrentBanner is going to be deleted");
                Destroy(null);
            }
            else
            {
                bannerView.InitViewAllButton();
            }
        }

        /// Event Method [TimeOut]
        ///
        /// Called when the display time of the banner is exhausted
        /// Dismiss display and relase this instance
        public override void OnTimeOut()
        {
            if (info != null)
            {
                // Reported before Destroy because OnDestroy clears info.
                NotificationDataController.Instance.SendEvent(info, UserEventType.HiddenByTimeout);
            }

            // Timeout, like Etc, leaves the notification stored in the data controller.
            Destroy(KPILogger.CloseType.Timeout);
        }

        protected override void OnCreate()
        {
            AppStatus.CurrentStatus = AppStatus.Status.Banner;

            // -1 marks that no notification has been shown yet, so only the first banner's
            // CreateTime is kept.
            if (AppStatus.firstShownNotificationTime == -1)
            {
                AppStatus.firstShownNotificationTime = info.CreateTime;
            }

            NotiLogger.Info("OnCreate");
            CreateBannerView();
        }

        protected override void OnDestroy(object hint)
        {
            NotiLogger.Info("OnDestory");

            // Cancels a pending delayed show so OnAfterBannerShow does not run after teardown.
            UnsetDelayTimer();

            AppStatus.CurrentStatus = AppStatus.Status.Hide;

            if (bannerView == null)
            {
                // With no view there is no animation to play, so SetWaitingState is called
                // instead.
                AppStatus.SetWaitingState(3);
            }
            else
            {
                // A playing disappear animation with AfterHide set means OnNotificationAdded is
                // handing over to a new banner, so teardown stops here: no KPI log, no delete, and
                // info stays for the next view.
                if (bannerView.IsDisappearAniPlaying && bannerView.AfterHide != null)
                {
                    return;
                }

                bannerView.ButtonClick -= OnButtonClicked;
                bannerView.Disappear();
            }

            var closeType = KPILogger.CloseType.Etc;

            // A null or non-CloseType hint is logged as Etc.
            if (hint is KPILogger.CloseType)
            {
                closeType = (KPILogger.CloseType)hint;
            }

            SendKpiPG001(closeType);

            // Only closes such as Exit, Return or ClickButton remove the notification from the
            // data controller; Timeout and Etc keep it.
            if (closeType != KPILogger.CloseType.Timeout && closeType != KPILogger.CloseType.Etc)
            {
                if (info != null)
                {
                    NotificationDataController.Instance.Delete(info.AppID, info.UniqueId);
                }
            }

            // Cleared last because SendKpiPG001 and the delete above still read it.
            info = null;
        }

        protected override void OnUpdate()
        {
            if (info != null && bannerView != null)
            {
                // Reloads the existing view in place; the old view-all button is released before
                // InitViewAllButton creates a fresh one.
                bannerView.ReloadView(info);

                if (bannerView.viewAllButton != null)
                {
                    bannerView.viewAllButton.ReleaseObject();
                }

                bannerView.InitViewAllButton();
                bannerView.Opacity = 1;

                SetFocus();
            }
        }

        protected override void OnFocusGained()
        {
            NotiLogger.Info("OnFocusGained");
            FocusManager.Instance.SetCurrentFocusView(bannerView);
            AppStatus.CurrentStatus = AppStatus.Status.Banner;
        }

        protected override void OnPause()
        {
            NotiLogger.Info("OnPause called");
            // Being hidden by something else reports HiddenByExternal and logs with Etc, but
            // neither destroys the banner nor clears info.
            if (info != null)
            {
                NotificationDataController.Instance.SendEvent(info, UserEventType.HiddenByExternal);
            }
            SendKpiPG001(KPILogger.CloseType.Etc);
            AppStatus.CurrentStatus = AppStatus.Status.None;
        }

        private void OnViewAllButtonClicked()
        {
            NotificationApp.Instance.ShowNotificationCenter();

            // du is measured against this view here, whereas SendKpiPG001 measures from
            // info.CreateTime.
            Dictionary<string, string> data = new Dictionary<string, string>()
            {
                    { "du", KPILogger.Util.GetDurationSec(this).ToString() },
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "bg", KPILogger.Util.GetBackgroundSource() }
            };

            KPILogger.SendKPILog(KPILogger.CategoryType.VIEW_ALL_SEL, data);
        }

        private void CreateBannerView()
        {
            // Unset comes first because SetDelayTimer returns early while a timer exists, so each
            // new view gets a fresh 500 ms delay.
            UnsetDelayTimer();
            SetDelayTimer();

            if (bannerView != null)
            {
                // The outgoing view's notification is reported as hidden externally before that
                // view is released, since it is being replaced.
                if (bannerView.info != null)
                {
                    NotificationDataController.Instance.SendEvent(bannerView.info, UserEventType.HiddenByExternal);
                }

                bannerView.ButtonClick -= OnButtonClicked;
                bannerView.ReleaseObject();
            }

            bannerView = new NotificationBannerView(info, false);
            SetPosition();

            // Handlers go on the new view only; the old view's click handler was removed above.
            bannerView.OnViewAllButtonClicked += OnViewAllButtonClicked;
            bannerView.ButtonClick += OnButtonClicked;
            NotificationApp.Instance.RootView.Add(bannerView);

            NotiLogger.Info("END OF BANNERVIWE CREATION");

            bannerView.Appear();
        }

        private void SetPosition()
        {
            if (bannerView == null)
                return;

            // Center puts the view's centre on the parent's centre; otherwise the pivot point is
            // not used for positioning, so Position2D (20, 20) offsets the view's top-left corner
            // from the parent's top-left.
            if (NotificationApp.Instance.BannerLocation == BannerDisplayLocation.Center)
            {
                bannerView.ParentOrigin = PivotPoint.Center;
                bannerView.PivotPoint = PivotPoint.Center;
                bannerView.Position2D = new Position2D(0, 0);
                bannerView.PositionUsesPivotPoint = true;
            }
            else
            {
                bannerView.ParentOrigin = PivotPoint.TopLeft;
                bannerView.PivotPoint = PivotPoint.Center;
                bannerView.Position2D = new Position2D(20, 20);
                bannerView.PositionUsesPivotPoint = false;
            }
        }

        private void OnButtonClicked(NotificationInfo notiInfo, bool isVoiceTouch)
        {
            // Any banner button closes with ClickButton, which OnDestroy treats as a close that
            // deletes the notification.
            Destroy(KPILogger.CloseType.ClickButton);
        }

        private void SetDelayTimer()
        {
            // An existing timer is kept, not restarted.
            if (delayTimer != null)
                return;

            delayTimer = new Timer(500);
            delayTimer.Tick += OnDelayTimerTick;
            delayTimer.Start();
        }

        private void UnsetDelayTimer()
        {
            if (delayTimer == null)
                return;

            // The handler is detached before Stop and Dispose so the disposed timer holds no
            // reference to this banner.
            delayTimer.Tick -= OnDelayTimerTick;
            delayTimer.Stop();
            delayTimer.Dispose();
            delayTimer = null;
        }

        private bool OnDelayTimerTick(object source, Timer.TickEventArgs e)
        {
            OnAfterBannerShow();
            UnsetDelayTimer();
            // Returning false stops the timer after its first tick, making it one-shot.
            return false;
        }

        private void OnAfterBannerShow()
        {
            if (bannerView == null || info == null)
                return;

            bannerView.InitViewAllButton();

            // isFirstEntered limits the voice guide to the first show of this view; the flag is
            // cleared whether or not TTS is on.
            if (bannerView.isFirstEntered)
            {
                if (SystemConfig.IsTTSON)
                {
                    // The count given to the guide is 0 when the view has no view-all button.
                    int bubbleCount = (bannerView.viewAllButton == null) ? 0 : bannerView.viewAllButton.NotificationCount;
                    TtsHelper.Instance.PlayVoiceGuide(bannerView, bubbleCount);
                }
                bannerView.isFirstEntered = false;
            }

            Dictionary<string, string> data = new Dictionary<string, string>()
            {
                    { "caller", info.AppID },
                    { "svc_id", info.Details?.serviceid },
                    { "account", info.Details?.ssoId },
                    { "layout", info.BannerType.ToString() },
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "bg", KPILogger.Util.GetBackgroundSource() },
                    { "sl", "banner" }
            };
            KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_SHOW, data);


            // The hide time is set again here, after the 500 ms delay, from the current
            // notification's timeout.
            ViewManager.Instance.ChangeHideTime(info.BannerHideTimeOut * 1000);
        }

        public override void OnExitKeyReceived(string key)
        {
            // Exit keys are ignored while the banner is already fading out.
            if (bannerView != null && bannerView.IsDisappearAniPlaying)
            {
                NotiLogger.Warn("restricted");
                return;
            }

            var closeType = KPILogger.CloseType.Etc;

            // Keys other than XF86Exit and XF86Back close as Etc, which keeps the notification;
            // Exit and Return lead OnDestroy to delete it.
            switch (key)
            {
                case "XF86Exit":
                    closeType = KPILogger.CloseType.Exit;
                    break;
                case "XF86Back":
                    closeType = KPILogger.CloseType.Return;
                    break;
                default:
                    break;
            }

            if (info != null)
            {
                // Sent before Destroy because OnDestroy clears info.
                NotificationDataController.Instance.SendEvent(info, UserEventType.HiddenByUser);
            }

            Destroy(closeType);
        }

        private void SendKpiPG001(KPILogger.CloseType closeType)
        {
            // Returns after logging when info is null, e.g. once OnDestroy has cleared it.
            if (info == null)
            {
                NotiLogger.Error("param ItemInfo is null !!");
                return;
            }

            // Any exception while building or sending the log is caught and logged, so a logging
            // failure does not stop the close.
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>()
                {
                    { "caller", info.AppID },
                    { "svc_id", info.Details?.serviceid },
                    { "title", info.TitleText },
                    { "msg", info.DescriptionText },
                    { "msg_sid", string.Empty },
                    { "btn_cnt", info.ButtonNum.ToString() },
                    { "account", info.Details?.ssoId },
                    { "layout", info.BannerType.ToString() },
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "du", KPILogger.Util.GetDurationSec(info.CreateTime).ToString() },
                    { "ct", closeType.ToString() },
                    { "bg", KPILogger.Util.GetBackgroundSource() }
                };
                KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_BANNER, data);
            }
            catch (System.Exception e)
            {
                NotiLogger.Error("Failed to send data. Skipped");
                NotiLogger.Error(e.Message);
            }
        }

        /// this function for SetRotation event
        public override void OnRotationChanged(RotationType rotation)
        {
            NotiLogger.Info("rotate");
            // Position is reapplied for every product type; the view-all button changes only on
            // TV.
            SetPosition();
            try
            {
                if (SystemConfig.CurrentProductType == SystemConfig.ProductType.TV)
                {
                    if (bannerView == null)
                    {
                        return;
                    }
                    if (bannerView.IsDisappearAniPlaying)
                    {
                        return;
                    }
                    View viewAllButton = bannerView.viewAllButton;
                    // Rotate90 and Rotate270 count as landscape: a present button is removed
                    // there, and a missing one is recreated in other rotations, e.g. Rotate270
                    // with a button removes it, Rotate0 without one creates it.
                    bool isLandscape = rotation == RotationType.Rotate90 || rotation == RotationType.Rotate270;
                    bool needRemoveButton = isLandscape && viewAllButton != null;
                    bool needShowButton = !isLandscape && viewAllButton == null;
                    if (needRemoveButton)
                    {
                        // to prevent system setting focus to LAST available focusable object
                        if (FocusManager.Instance.GetCurrentFocusView() == bannerView.viewAllButton)
                        {
                            FocusManager.Instance.SetCurrentFocusView(bannerView);
                        }
                        bannerView.viewAllButton.ReleaseObject();
                        // Nulled so later checks, such as the bubble count in OnAfterBannerShow,
                        // see no button.
                        bannerView.viewAllButton = null;
                    }
                    else if (needShowButton)
                    {
                        bannerView.InitViewAllButton();
                    }
                }
            }
            catch (System.Exception ex)
            {
                NotiLogger.Error(ex.ToString());
            }
        }
    }
}
