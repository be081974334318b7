/*
 * Holds the app's single display status as static state that every view and AppMain read and
 * write. The numeric order carries meaning: visible views (Banner 1, Center 2, Setting 3) lie
 * strictly between None 0 and Background 100, and Exit -1 lies below None, so range checks such as
 * IsViewShowing depend on it. Each real status change adjusts the window type, level or visibility
 * and publishes the state through a vconf key. SetWaitingState moves the app to Background and
 * starts a one-second timer. The timer counts down and exits the app once the count reaches zero
 * with no views left.
 */
using Tizen.Applications.NotificationEventListener;
using System;
using NUI = Tizen.NUI;
using Tizen.TV.System;
using Com.Quavilor.TV.NotificationApp.Views.Components;
using Com.Quavilor.TV.NotificationApp.Tests;
using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class AppStatus
    {
        /// <summary>
        /// The status held just before the last actual change. Assignments that repeat the current
        /// value leave it untouched.
        /// </summary>
        public static int PrevStatus { get; private set; } = StatusValue.None;
        private static int status = StatusValue.None;
        /// <summary>
        /// Read and written by AppMain's GrabKeys and UngrabKeys to keep the grab state paired.
        /// </summary>
        public static bool FlagKeyGrab { get; set; } = false;
        public static bool IsNewNotification { get; set; } = false;
        public static long firstShownNotificationTime = -1;
        /// <summary>
        /// Seconds left in the background wait. Decremented once per timer tick and reset whenever
        /// the status leaves Background.
        /// </summary>
        private static uint currentCountTimeSec = 0;
        /// <summary>
        /// Created lazily by SetWaitingState with a 1000 ms interval. Finish disposes it and sets
        /// it back to null.
        /// </summary>
        private static NUI.Timer backgroundWaitingTimer = null;


        public static int CurrentStatus
        {
            get
            {
                return status;
            }
            set
            {
                // Assigning the current value again does nothing: no log, no window change and no
                // vconf write.
                if (status != value)
                {
                    NotiLogger.Info("status : " + value);
                    PrevStatus = status;
                    if (PrevStatus == StatusValue.Background)
                    {
                        currentCountTimeSec = 0;
                        // The window is shown only when the app comes from Background into a
                        // visible view. Going from Background to None or Exit leaves it hidden.
                        if (value > StatusValue.None && value < StatusValue.Background)
                        {
                            NUI.Window.Instance.Show();
                        }
                    }
                    status = value;

                    switch (value)
                    {
                        // A banner uses a notification-type window at the top level, so it stays
                        // above other apps.
                        case StatusValue.Banner:
                            NUI.Window.Instance.Type = NUI.WindowType.Notification;
                            NUI.Window.Instance.SetNotificationLevel(NUI.NotificationLevel.Top); // to set AlwaysOnTop
                            Vconf.SetInt("memory/notification/current_state", value);
                            break;
                        case StatusValue.Center:
                        case StatusValue.Setting:
                            NUI.Window.Instance.Type = NUI.WindowType.Normal;
                            NUI.Window.Instance.SetNotificationLevel(NUI.NotificationLevel.Base);
                            Vconf.SetInt("memory/notification/current_state", value);
                            break;
                        case StatusValue.Background:
                            // Background hides the window and writes nothing to vconf, so the
                            // published state keeps its last visible value.
                            NUI.Window.Instance.Hide();
                            break;
                        default:
                            // Exit and None both publish None. A value above None that matches no
                            // case, such as 4, changes nothing here.
                            if (value <= StatusValue.None)
                            {
                                Vconf.SetInt("memory/notification/current_state", StatusValue.None);
                            }
                            break;
                    }
                }
            }
        }

        public static bool NotificationAppExists
        {
            get
            {
                // False only while a view is visible, for example Center (2). It is true for Exit,
                // None and Background, which is when TryExit may proceed.
                if ((CurrentStatus > StatusValue.None) && (CurrentStatus != StatusValue.Background))
                    return false;
                else
                    return true;
            }
        }

        public static bool IsViewShowing => CurrentStatus > StatusValue.None && CurrentStatus < StatusValue.Background;
        #region Loading
        internal static void SetWaitingState(uint second)
        {
            // The wait is never started over a visible view, so a showing banner or popup cannot
            // be hidden by a timer request.
            if(IsViewShowing)
            {
                NotiLogger.Error("Failed to change the state to Waiting.");
                return;
            }
            else if (second <= 0 || second > 10)
            {
                NotiLogger.Error("value must be greater than 0 and less then or equal to 10. your input : " + second);
                return;
            }
            else if (CurrentStatus == StatusValue.Background && second < currentCountTimeSec)
            {
                NotiLogger.Error("the value cannot be less than the current value");
                return;
            }
            NotiLogger.Info("" + second);
            currentCountTimeSec = second;
            if (backgroundWaitingTimer == null)
            {
                backgroundWaitingTimer = new NUI.Timer(1 * 1000); //1 sec
                backgroundWaitingTimer.Tick += OnTimedEvent;
            }
            // When already in Background, the timer is stopped and then started again so the new
            // count takes effect from a fresh tick. Otherwise the status change hides the window.
            if (CurrentStatus == AppStatus.StatusValue.Background)
                backgroundWaitingTimer.Stop();
            else
                CurrentStatus = AppStatus.StatusValue.Background;
            backgroundWaitingTimer.Start();
        }

        internal static void StopWaitingTimer()
        {
            backgroundWaitingTimer.Stop();
        }

        internal static void Finish()
        {
            // Setting the timer to null means a later SetWaitingState builds a new timer instead
            // of touching the disposed one.
            if (backgroundWaitingTimer != null)
            {
                backgroundWaitingTimer.Stop();
                backgroundWaitingTimer.Dispose();
                backgroundWaitingTimer = null;
            }
            currentCountTimeSec = 0;
        }

        /// <summary>
        /// Event handler for timed event.
        /// If current app status is not Background, it stops waiting
        /// and returns false
        /// </summary>
        /// <returns>
        /// return value indicating whether the timer should continue
        /// </returns>
        private static bool OnTimedEvent(object sender, NUI.Timer.TickEventArgs e)
        {
            // Checked on every tick: an undisplayable system state ends the app at once, whatever
            // the countdown shows.
            if (!SystemConfig.IsApplicationDisplayable())
            {
                CurrentStatus = StatusValue.Exit;
                NotiLogger.Info("application is undisplayable");
                AppMain.TryExit();
                return false;
            }
            // Any status change away from Background, such as a banner appearing, ends the wait.
            if (CurrentStatus != AppStatus.StatusValue.Background)
            {
                NotiLogger.Info("Stop waiting Status :"+ CurrentStatus);
                StopWaitingTimer();
                return false;
            }
            // The count is checked before it is decremented. SetWaitingState(3) therefore sees 3,
            // 2 and 1 on the first three ticks and reaches "time's up" on the fourth, about four
            // seconds later.
            if (currentCountTimeSec != 0)
            {
                NotiLogger.Info("wait... " + currentCountTimeSec);
                --currentCountTimeSec;
                return true;
            }
            else
            {
                NotiLogger.Info("time's up");
                // If views are still registered, the timer stops while the status stays
                // Background, and the app does not exit.
                if (ViewManager.Instance.ViewCount == 0) {
                    CurrentStatus = AppStatus.StatusValue.Exit;
                    AppMain.TryExit();
                }
                return false;
            }
        }

        #endregion
        /// <summary>
        /// Numeric order matters: visible views sit between None and Background, and comparisons
        /// depend on it.
        /// </summary>
        /// <summary>The statuses under the names the views use: the same values as StatusValue.</summary>
        public static class Status
        {
            /// <summary>
            /// The same values as StatusValue, so comparisons mix the two freely.
            /// </summary>
            public const int None = StatusValue.None;
            public const int Banner = StatusValue.Banner;
            public const int Center = StatusValue.Center;
            public const int NOTI_CENTER = StatusValue.Center;
            public const int SETTING_POPUP = StatusValue.Setting;
            /// <summary>A view has closed: nothing shows, and the waiting state follows.</summary>
            public const int Hide = StatusValue.None;
        }

        public const int CenterState = StatusValue.Center;
        public const int BannerState = StatusValue.Banner;
        /// <summary>A banner was clicked and the center is on its way (the KPI log reads it; no view sets it).</summary>
        public const int BannerClickedState = 4;

        /// <summary>Seconds SetWaitingState waits before the app goes to the background.</summary>
        public static class WaitingFlag
        {
            public const uint IconicToBanner = 3;
        }

        /// <summary>
        /// Background is set far above the visible values, so new view statuses can be added below
        /// it without breaking the range checks.
        /// </summary>
        public static class StatusValue
        {
            public const int Exit = -1;
            public const int None = 0;
            public const int Banner = 1;
            public const int Center = 2;
            public const int Setting = 3;
            public const int Background = 100;
        }
    }
}
