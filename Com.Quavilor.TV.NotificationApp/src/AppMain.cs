/*
 * Runs the TV notification overlay on a transparent NUI window, and routes launch requests and
 * lifecycle events into the shared AppStatus state machine. Main blocks until the window manager
 * signals readiness, then runs the app. OnCreate first clears stored notifications if a reset flag
 * asks for it, then initializes the subsystems and grabs the remote keys. Each app control
 * dispatches its extra-data keys to views, notification lookup or waiting timers, and then starts
 * a short waiting state unless something asked to be shown. OnPause moves to Background and tries
 * to exit. OnResume either exits or draws the pending views on the UI thread.
 */
using System;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Tizen.TV.System.Framework.Lwipc;
using NUI = Tizen.NUI;
using AppFw = Tizen.Applications;
using System.Globalization;
using System.IO;
using Tizen.TV.Application.Utility;
using Com.Quavilor.TV.NotificationApp.Tests;
using Com.Quavilor.TV.NotificationApp.Voice;
using Com.Quavilor.TV.NotificationApp.Common;

namespace Com.Quavilor.TV.NotificationApp
{
    internal class AppMain : TVUIApplication
    {
        /// <summary>
        /// Set by TryExit, so that the OnPause raised during an exit does not pause the views and
        /// call TryExit a second time.
        /// </summary>
        private static bool isTerminating = false;
        private static bool needToShow = false;
        public static SynchronizationContext UISynchronizationContext { get; private set; } = null;
        /// <summary>
        /// A 1x1 white placeholder added to the root view before the window is shown. OnResume
        /// releases it, and TriggerRaiseWindow replaces any previous one, so at most one exists.
        /// </summary>
        private static NUI.BaseComponents.View tempView = null;

        /// <summary>
        /// Set to true in OnPause and to false in OnResume.
        /// </summary>
        public static bool isHidden = true; // for flag isHiddden to disable notificationApp

        /// <summary>
        /// Setting this to true raises the window at once. Setting it to false does nothing beyond
        /// storing the value.
        /// </summary>
        public static bool NeedToShow
        {
            get
            {
                return needToShow;
            }
            set
            {
                needToShow = value;
                if (needToShow)
                {
                    TriggerRaiseWindow();
                }
            }
        }

        public AppMain() : base(NUI.NUIApplication.WindowMode.Transparent)
        {
        }
        /// <summary>
        /// Try exit this application.
        /// This represents that all queues in this application are all finished now.
        /// All evnets fired in this application are all fired.
        /// </summary>
        public static void TryExit()
        {
            // Succeeds only when the status is None, Exit or Background. While a Banner, Center or
            // Setting view is up, the request is only logged.
            if (AppStatus.NotificationAppExists)
            {
                NotiLogger.Info("Exit!!");
                // Expired notifications are deleted before the exit request, while the data
                // controller is still alive.
                NotificationDataController.Instance.DeleteExpiredNotifications();
                isTerminating = true;
                Tizen.Applications.Application.Current.Exit();
            }
            else
            {
                NotiLogger.Error("Failed to exit : Current AppStatus is " + AppStatus.CurrentStatus);
            }
        }
        /// <summary>
        /// Private method to show Window for front (just when it's needed)
        /// </summary>
        private static void TriggerRaiseWindow()
        {
            // Leaving Background resets the countdown in the AppStatus setter. None is not a
            // visible status, so the setter does not show the window itself; the explicit Show
            // below does that.
            if (AppStatus.CurrentStatus == AppStatus.StatusValue.Background)
            {
                AppStatus.StopWaitingTimer();
                AppStatus.CurrentStatus = AppStatus.StatusValue.None;
            }
            // The earlier placeholder is released first, so repeated raises do not stack views in
            // the root view.
            if (tempView != null)
            {
                tempView.ReleaseObject();
            }
            NotiLogger.Info("triggered");
            tempView = new NUI.BaseComponents.View()
            {
                Size2D = new NUI.Size2D(1, 1),
                BackgroundColor = NUI.Color.White,
            };
            NotificationApp.Instance.RootView.Add(tempView);
            NUI.Window.Instance.Show();
        }

        protected override void OnPreCreate()
        {
            base.OnPreCreate();
            // Window hints and the transparent background are applied in OnPreCreate, before the
            // base creation builds the window.
            NUI.Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            NUI.Window.Instance.AddAuxiliaryHint("wm.virtualscreen.id", "Top_RightEdge_80");
            NUI.Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "overlay");
            NUI.Window.Instance.BackgroundColor = NUI.Color.Transparent;
        }

        protected override void OnCreate()
        {
            NotiLogger.Info("OnCreate!! ");
            // The reset check runs before Initialize, and both run before base.OnCreate.
            CheckNeedToResetNoti();
            Initialize();
            base.OnCreate();
        }

        private static void WaitForWmReady()
        {
            // Passes a timeout of 10000 on each attempt. It retries and logs a warning until the
            // call returns 0, so Main cannot continue without this event.
            while (Lwipc.WaitEvent("/run/.wm_ready", 10000) != 0)
            {
                NotiLogger.Warn("Waiting for wm_ready..");
            }
        }

        private static void Initialize()
        {
            // Initialization order: configuration and settings first, then resources, voice, the
            // data provider and finally the view layer that uses them.
            SystemConfig.Init();
            NotificationSetting.Init();
            Resource.Init();
            BixbyManager.Init();
            NotificationDataProvider.Init();
            NotificationApp.Instance.Init();
            // Captured here, during OnCreate, so that OnResume can later post view drawing back to
            // this thread.
            UISynchronizationContext = SynchronizationContext.Current;
            AudioFeedback.Instance.StateAudioFeedbackEnable = true;
            // Guarded by AppStatus.FlagKeyGrab, so a second call grabs nothing.
            GrabKeys();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            var appControl = e.ReceivedAppControl;
            foreach (var key in appControl?.ExtraData?.GetKeys())
            {
                // Each value is read as a string. A value of another type becomes null.
                string data = appControl.ExtraData.Get(key) as string;
                switch (key)
                {
                    case "view":
                        // data value: setting, center, banner
                        OnDrawViewRequested(data, appControl);
                        break;
                    case "NOTIFICATION_PRIVATE_ID":
                        // data value : uniquieId
                        OnNotificationEventReceived(data);
                        break;
                    case "preload":
                        // data value : threadDelay Time (sec)
                        if (uint.TryParse(data, out uint sec))
                            AppStatus.SetWaitingState(sec);
                        break;
                    case "smarthub_reset":
                    case "firstboot":
                        NotiLogger.Info(key);
                        // Only acts when the stored reset flag reads 0. Otherwise this key does
                        // nothing.
                        CheckNeedToResetNoti();
                        break;
                    case "service_register":
                        NotificationSetting.RegisterService(data);
                        break;
                    case "service_unregister":
                        NotificationSetting.UnregisterService(data);
                        break;
                    case "memory":
                        // data value : clear
                        if (data == "clear")
                        {
                            GC.Collect();
                        }
                        break;
                    case "tomato":
                        Test.Instance.TomatoTest();
                        break;
                    case "expired_notification":
                        NotiLogger.Error("[Alarm] Expired");
                        OnExpiredNotiAlarmReceived(data);
                        break;
                    case "testtest":
                        // data value : send
                        if (data == "send")
                            Test.Instance.SendDummyNotification();
                        break;
                    case "rotate":
                        // data value : RotationAngle
                        Test.Instance.TestRotation(data);
                        break;
                }
            }
            // A request that showed nothing still keeps the process briefly alive. For example, a
            // lone "service_register" while the status is None starts a 5-second wait and moves
            // the status to Background. While a view is visible, SetWaitingState refuses the
            // request.
            if (!NeedToShow && AppStatus.CurrentStatus != AppStatus.StatusValue.Background)
            {
                AppStatus.SetWaitingState(5);
            }
            base.OnAppControlReceived(e);
        }

        private static void OnNotificationEventReceived(string uniqueId)
        {
            // A failed parse leaves the id at 0, which is then looked up like any other id.
            int.TryParse(uniqueId, NumberStyles.Any, CultureInfo.InvariantCulture, out int initialUniqueNumber);
            // Only -99 lets a notification through. A successful lookup stores its id here, so any
            // later id is ignored while that value stays set.
            if (NotificationDataProvider.initialUniqueNumber != -99)
            {
                NotiLogger.Error("ignored");
            }
            else if (initialUniqueNumber == -1)
            {
                // -1 marks a notification that was already deleted.
                NotiLogger.Info("notification has been deleted");
            }
            else
            {
                try
                {
                    var ee = NotificationListenerManager.GetNotificationEventArgs(initialUniqueNumber);
                    if (ee == null)
                    {
                        NotiLogger.Error($"notification {initialUniqueNumber} not found.");
                        return;
                    }
                    NotificationDataProvider.initialUniqueNumber = initialUniqueNumber;
                    NotificationDataProvider.VerifyNotificationAndInvokeAddedCallback(ee);
                }
                catch (Exception e)
                {
                    NotiLogger.Error("Failed to GetNotificationEventArgs :" + e.Message);
                    return;
                }
            }
        }

        private static void OnExpiredNotiAlarmReceived(string info)
        {
            // While the notification center is open, the alarm is dropped, and the finally block
            // below is not reached either.
            if (AppStatus.CurrentStatus == AppStatus.StatusValue.Center)
                return;
            try
            {
                // Expected format is "privateId,packageName". A missing second part or a null
                // string throws, which the catch turns into a log entry. A non-numeric id becomes
                // 0.
                string[] splitted = info.Split(",", StringSplitOptions.None);
                int.TryParse(splitted[0], out int mPrivateId);
                string mPkgName = splitted[1];
                NotificationDataController.Instance.Delete(mPkgName, mPrivateId);
            }
            catch
            {
                NotiLogger.Error("Failed to parse expiredInfo");
            }
            finally
            {
                // Runs after every parse attempt, whether it succeeded or failed, so the app waits
                // 3 seconds and then exits if no view appeared.
                AppStatus.SetWaitingState(3);
            }
        }

        private static void OnDrawViewRequested(string viewName, ReceivedAppControl appControl)
        {
            switch (viewName)
            {
                case "center":
                    NotificationApp.Instance.ShowNotificationCenter();
                    break;
                case "setting":
                    // The optional "focus_to" extra is passed on to the setting popup.
                    appControl .ExtraData.TryGet("focus_to", out string focusTo);
                    NotificationApp.Instance.ShowSettingPopup(focusTo);
                    break;
                case "banner":
                    NotiLogger.Info("[BannerView Type Check] Start");
                    // The "banner" value goes through the test sender rather than a real
                    // notification. Any unknown view name is ignored.
                    Test.Instance.SendBannerViewTestNotification(appControl);
                    break;
            }
        }

        protected override void OnPause()
        {
            isHidden = true;
            NotiLogger.Info("OnPause");
            // Clearing the flag here does not raise the window, because only true triggers
            // TriggerRaiseWindow.
            NeedToShow = false;
            if (AppStatus.CurrentStatus != AppStatus.StatusValue.Background)
            {
                // The AppStatus setter hides the window for Background. With the status now
                // Background, TryExit's check passes.
                AppStatus.CurrentStatus = AppStatus.StatusValue.Background;
                if (isTerminating == false)
                {
                    ViewManager.Instance.PauseAll();
                    TryExit();
                }
            }
            base.OnPause();
        }
        protected override void OnResume()
        {
            isHidden = false;
            NotiLogger.Info("OnResume");
            // The base resume runs before the art-mode decision.
            base.OnResume();
            if (!IsArtModeAndDisplayableState)
            {
                NotiLogger.Error("the ArtMode timing issue was resolved");
                // Exit counts as "not showing" for AppStatus, so the TryExit that follows is
                // allowed.
                AppStatus.CurrentStatus = AppStatus.StatusValue.Exit;
                TryExit();
            }
            else
            {
                // The hop through the thread pool and then back to the UI context delays the
                // drawing until after OnResume has returned.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    UISynchronizationContext.Post(__ => ViewManager.Instance.DrawCandidatedViews(), null);
                });

                // The window is visible now, so the placeholder added by TriggerRaiseWindow is no
                // longer needed.
                tempView?.ReleaseObject();
                tempView = null;
            }
        }
        protected override void OnTerminate()
        {
            NotiLogger.Info("OnTerminate");
            UngrabKeys();
            NotificationDataProvider.RemoveRetryTimer();
            // Stops and disposes the waiting timer, so no tick can fire during shutdown.
            AppStatus.Finish();
            BixbyManager.DeInit();
            SystemConfig.DeInit();
            base.OnTerminate();
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            base.OnLocaleChanged(e);
            NotiLogger.Info(string.Format("Local has been changed to : {0} . CurrentCulture is {1}", e.Locale, CultureInfo.CurrentCulture));
            try
            {
                // Converts the Tizen locale name to a .NET culture. If the locale cannot be
                // converted, the catch falls back to en-US.
                TextResources.Resources.Culture = new CultureInfo(LanguageUtil.ConvertTizenLocaleToDotnetLocale(e.Locale));
            }
            catch
            {
                NotiLogger.Error("Failed to change culture info. restart required.");
                TextResources.Resources.Culture = new CultureInfo("en-US");
            }
        }

        private static void Main(string[] args)
        {
            NotiLogger.Error("Start Main");// for checking app installed start point in log
            // Blocks before the application object exists, so every callback runs only after the
            // window manager is ready.
            WaitForWmReady();
            AppMain notificationApp = new AppMain();
            // Blocks until the application exits. Disposal follows.
            notificationApp.Run(args);
            NotiLogger.Info("Dispose appMain");

            notificationApp.Dispose();
        }

        private static bool IsArtModeAndDisplayableState
        {
            get
            {
                // Outside art mode the app is always displayable. In art mode, the answer depends
                // on the current banner's AppID, which is null when there is no banner or no info.
                if (!SystemConfig.IsArtModeInFrameTV)
                    return true;
                else if (SystemConfig.IsDisplayableNotificationInFrameTV(ViewManager.Instance.Banner?.info?.AppID))
                    return true;
                else
                    return false;
            }
        }

        private static void GrabKeys()
        {
            if (AppStatus.FlagKeyGrab == false)
            {
                NotiLogger.Info("GrabKeys");
                AppStatus.FlagKeyGrab = true;
                NUI.Window window = NUI.Window.Instance;

                // Arrow keys, Return and Back are grabbed topmost. Exit uses override-exclusive.
                // UngrabKeys must release the same keys with the same modes.
                TVWindow.GrabKey(window, "Up", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "Left", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "Right", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "Down", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "Return", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "XF86Back", TVKeyGrabModes.Topmost);
                TVWindow.GrabKey(window, "XF86Exit", TVKeyGrabModes.OverrideExclusive);
            }
        }
        private static void UngrabKeys()
        {
            // Mirrors GrabKeys. The flag makes a second call a no-op.
            if (AppStatus.FlagKeyGrab)
            {
                NotiLogger.Info("UngrabKeys");
                AppStatus.FlagKeyGrab = false;
                NUI.Window window = NUI.Window.Instance;

                TVWindow.UnGrabKey(window, "Up", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "Left", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "Right", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "Down", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "Return", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "XF86Back", TVKeyGrabModes.Topmost);
                TVWindow.UnGrabKey(window, "XF86Exit", TVKeyGrabModes.OverrideExclusive);
            }
        }

        private static void CheckNeedToResetNoti()
        {
            try
            {
                // Acts only when the read succeeds (returns 0) and the stored flag is 0. It
                // deletes all notifications, zeroes the count and empties the shared resource
                // directory.
                if (Vconf.GetInt("db/notification-service/reset", out int value) == 0 && value == 0)
                {
                    NotiLogger.Info("reset notification");
                    NotificationListenerManager.DeleteAll();
                    Vconf.SetInt("db/notification/noti_count", 0);
                    // SmartHub Update. delete remained data
                    if(Directory.Exists(Resource.SharedResPath))
                    {
                        // Only files directly inside the directory are removed. Subdirectories are
                        // left as they are.
                        var files = Directory.EnumerateFiles(Resource.SharedResPath);
                        foreach (var f in files)
                        {
                            File.Delete(f);
                            NotiLogger.Info("delete:" + f);
                        }
                        NotiLogger.Info("reset shared resource dir:" + Resource.SharedResPath);
                    }
                    // Setting the flag to 1 last means an exception earlier in this block leaves
                    // it at 0, so the reset runs again next time.
                    Vconf.SetInt("db/notification-service/reset", 1);
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to get reset value:" + e.Message);
            }

        }
    }
}
