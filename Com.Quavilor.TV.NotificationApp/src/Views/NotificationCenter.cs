/*
 * Shows the notification center list and keeps it in step with add, update and delete events once
 * the list is loaded. OnCreate builds a NotificationCenterView, centres it vertically and plays
 * its appear animation; a 500 ms one-shot timer then wires the delete-all, settings and return
 * buttons, draws the detailed content and sets IsListLoaded. Until that flag is set, notification
 * events are dropped, and OnDestroy clears it again. Closing paths pass a KPILogger.CloseType that
 * OnDestroy logs before the view disappears and the app tries to exit.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.UI;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.Applications.NotificationEventListener;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    internal class NotificationCenter : NotificationView
    {
        private NotificationCenterView view;
        /// <summary>
        /// Gate for the notification event handlers; false until the delayed draw runs and false
        /// again after OnDestroy.
        /// </summary>
        private bool IsListLoaded { get; set; } = false;

        private Timer delayTimer = null;

        /// <summary>
        /// Registered as NotiCenterHome with a fixed 60000 instead of a per-notification timeout.
        /// </summary>
        public NotificationCenter() : base("NotiCenterHome", 60000, true) { }

        /// <returns>The notification center view that is shown on screen.</returns>
        public override View GetUIView()
        {
            return view;
        }

        /// Event Method [Notification Added]
        ///
        /// Called when new notification event was occurred.
        public override void OnNotificationAdded(NotificationInfo info)
        {
            // Events that arrive before the delayed draw are dropped here.
            if (!IsListLoaded)
            {
                return;
            }

            AppStatus.IsNewNotification = true;

            view.AddItem(info);
            // Each change resets the hide timer, so the center stays open while notifications keep
            // arriving.
            ViewManager.Instance.ResetHideTimer();

            // noti_cnt comes from view.EventCount here, not from TryGetNotificationCount as in the
            // other logs.
            Dictionary<string, string> data = new Dictionary<string, string>()
                {
                    { "caller", info.AppID },
                    { "svc_id", info.Details?.serviceid },
                    { "account", info.Details?.ssoId },
                    { "layout", info.BannerType.ToString() },
                    { "noti_cnt", view.EventCount.ToString() },
                    { "bg", KPILogger.Util.GetBackgroundSource() },
                    { "sl", "center" }
                };
            KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_SHOW, data);

            NotificationBannerView.PlayNotiSound();
        }

        /// Event Method [Notificaiton Updated]
        ///
        /// Called when the notification got event was occurred.
        public override void OnNotificationUpdated(NotificationInfo info)
        {
            if (!IsListLoaded)
            {
                return;
            }

            AppStatus.IsNewNotification = true;

            view.UpdateItem(info);
            ViewManager.Instance.ResetHideTimer();
        }

        /// Event Method [Notificaiton Deleted]
        ///
        /// Called when the notification was deleted.
        public override void OnNotificationDeleted(int uniqueID)
        {
            if (!IsListLoaded)
            {
                return;
            }

            view.DeleteItem(uniqueID);
            ViewManager.Instance.ResetHideTimer();
        }

        /// Event Method [TimeOut]
        ///
        /// Called when the display time of the notification center is exhausted
        /// Dismiss display and relase this instance
        public override void OnTimeOut()
        {
            Destroy(KPILogger.CloseType.Timeout);
        }

        protected override void OnCreate()
        {
            // The timer starts before the view exists; the tick handler checks view for null.
            SetDelayTimer();

            view = new NotificationCenterView();
            view.PositionX = -20;
            // Centres the view vertically, e.g. a window 1080 high and a view 864 high give
            // PositionY (1080 - 864) / 2 = 108.
            view.PositionY = (Window.Instance.WindowSize.Height - view.SizeHeight) / 2.0f;

            NotificationApp.Instance.RootView.Add(view);
            view.PlayAppearAni();

            AppStatus.CurrentStatus = AppStatus.Status.Center;
        }

        private void SetDelayTimer()
        {
            // Unlike the banner's timer, an existing one is replaced, so the 500 ms delay
            // restarts.
            if (delayTimer != null)
            {
                UnsetDelayTimer();
            }

            delayTimer = new Timer(500);
            delayTimer.Tick += OnDelayTimerTick;
            delayTimer.Start();
        }

        private void UnsetDelayTimer()
        {
            if (delayTimer == null)
                return;

            delayTimer.Stop();
            delayTimer.Dispose();
            delayTimer = null;
        }

        private bool OnDelayTimerTick(object source, Timer.TickEventArgs e)
        {
            if (view != null)
            {
                NotiLogger.Info("start drawing");
                // Button actions are attached only in the delayed tick, just before the detail
                // objects are drawn.
                view.OnDeleteAllButtonClickedAction += OnDeleteAllButtonClicked;
                view.OnSettingButtonClickedAction += OnSettingButtonClicked;
                view.OnReturnButtonClickedAction += OnReturnButtonClicked;
                view.DrawDetailGUIObjects();

                IsListLoaded = true;
            }

            UnsetDelayTimer();
            // Returning false stops the timer after one tick.
            return false;
        }

        protected override void OnDestroy(object hint)
        {
            NotiLogger.Info("OnDestory");

            UnsetDelayTimer();

            KPILogger.CloseType closeType = KPILogger.CloseType.Etc;

            if (hint is KPILogger.CloseType)
            {
                closeType = (KPILogger.CloseType)hint;
            }

            SendKpiPG002(closeType);
            AppStatus.CurrentStatus = AppStatus.Status.Hide;
            // Cleared so events arriving during the disappear animation are dropped.
            IsListLoaded = false;

            if (view == null)
            {
                AppMain.TryExit();
            }
            else
            {
                // With a view, TryExit runs as the callback of its disappear animation; without
                // one it runs at once.
                view.Disappear(AppMain.TryExit);
            }
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnFocusGained()
        {
            NotiLogger.Info("OnFocusGained");

            // Focus returns to the last focused item if it can still take focus, otherwise to the
            // view itself.
            if (LastFocused != null && LastFocused.Focusable)
            {
                FocusManager.Instance.SetCurrentFocusView(LastFocused);
            }
            else
            {
                NotiLogger.Error("no LastFoucsed");
                FocusManager.Instance.SetCurrentFocusView(view);
            }

            AppStatus.CurrentStatus = AppStatus.Status.Center;
        }

        private void OnSettingButtonClicked()
        {
            NotificationApp.Instance.ShowSettingPopup(null);
        }

        private void OnDeleteAllButtonClicked()
        {
            Models.PopupViewModel viewModel = new Models.PopupViewModel();
            viewModel.Title = TextResources.Resources.COM_SID_DELETE_ALL;

            // With an empty list the popup only informs and offers OK; otherwise Delete runs
            // DeleteAll and Cancel has no action.
            if (view.IsNoNotificationsOn)
            {
                viewModel.Message = TextResources.Resources.TV_SID_THERE_NO_NOTIFICATIONS;
                viewModel.AddButton(TextResources.Resources.COM_SID_OK, null);
            }
            else
            {
                viewModel.Message = TextResources.Resources.TV_SID_NOTIFI_DO_U_WANT_DEL_ALL_NOTI;
                viewModel.AddButton(TextResources.Resources.COM_SID_DELETE, DeleteAll);
                viewModel.AddButton(TextResources.Resources.COM_SID_CANCEL, null);
            }

            ViewManager.Instance.Add(new InfomationPopup(viewModel));
        }

        public void DeleteAll()
        {
            // The view is emptied first, then a DeleteNotification event goes out for each listed
            // notification before the data controller deletes them all.
            view.DeleteAll();
            try
            {
                foreach (var ev in NotificationDataProvider.GetNotificationEventArgsList())
                {
                    NotificationDataController.Instance.SendEvent(ev.UniqueNumber, UserEventType.DeleteNotification);
                }
            }
            catch (System.InvalidOperationException)
            {
                NotiLogger.Error("Failed to get NotificationEventArgsList");
            }

            NotificationDataController.Instance.DeleteAll();
        }

        public override void OnExitKeyReceived(string key)
        {
            KPILogger.CloseType closeType = KPILogger.CloseType.Etc;

            switch (key)
            {
                case "XF86Exit":
                    closeType = KPILogger.CloseType.Exit;
                    // Exit releases the view at once, so OnDestroy finds view null and calls
                    // TryExit with no disappear animation; Back keeps the view so it animates out.
                    if (view != null)
                    {
                        view.ReleaseObject();
                        view = null;
                    }
                    break;
                case "XF86Back":
                    closeType = KPILogger.CloseType.Return;
                    break;
                default:
                    break;
            }

            AppStatus.CurrentStatus = AppStatus.Status.None;

            SendKpiPG002(closeType);
            Destroy(closeType);
        }

        private void OnReturnButtonClicked()
        {
            Destroy(KPILogger.CloseType.ClickButton);
        }


        private void SendKpiPG002(KPILogger.CloseType closeType)
        {
            // Any exception while building or sending the log is caught and logged, so the close
            // still goes on.
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>()
                {
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "du", KPILogger.Util.GetDurationSec(creationTime).ToString() },
                    { "ct", closeType.ToString() },
                    { "bg", KPILogger.Util.GetBackgroundSource() }
                };
                KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_CENTER, data);
            }
            catch (System.Exception e)
            {
                NotiLogger.Error("Failed to send data. Skipped");
                NotiLogger.Error(e.Message);
            }
        }

        /// Event Method
        /// Adds a mask over the notification center view while a popup is shown.
        protected override void OnDimmed()
        {
            if (view == null)
            {
                return;
            }

            // The mask is added as a child of the view at (20, 20), so it lies over the list until
            // OnDimRemoved removes it.
            View maskView = UI.Style.GetMaskView(new Size2D(586, 864));
            maskView.Position2D = new Position2D(20, 20);
            view.Add(maskView);
        }

        /// Event Method
        /// Removes the mask from the notification center view.
        protected override void OnDimRemoved()
        {
            NotificationCenterView target = view;

            // Nothing to remove when the view is already gone, e.g. after an Exit key released it.
            if (target == null)
                return;

            UI.Style.RemoveMaskView(target);
        }

    }
}
