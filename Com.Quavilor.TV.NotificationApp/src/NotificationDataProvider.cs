/*
 * Keeps an in-memory copy of the platform notification list, filters incoming notifications
 * against per-service settings, and mirrors the list size into the vconf key
 * "db/notification/noti_count". Init subscribes to the NotificationListenerManager Added, Updated
 * and Deleted events, and retries every 2000 ms through a NUI timer if subscription throws. Each
 * handler first runs NotificationVerifier; denied notifications are deleted at the platform, and
 * allowed ones are forwarded to ViewManager. The cached list is loaded lazily by CheckListState
 * and then patched per event by SyncronizeNotificationList. Every load or patch also enforces the
 * 99-entry cap and republishes the count.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications.NotificationEventListener;
using Tizen.TV.System;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class NotificationDataProvider
    {
        /// <summary>
        /// Decides whether a notification may be shown, using its VD details bundle, the service
        /// settings from Common.NotificationSetting and the current SSO login.
        /// </summary>
        private class NotificationVerifier
        {
            public enum VerificationResult
            {
                Allowed,
                Denied,
            }

            /// <summary>
            /// A notification with no VD details, or whose bundle lacks a "service_id" item, is
            /// treated as a system notification and is always Allowed. Details are still built if a
            /// bundle was returned. With a service_id, the result comes from IsAllowedNotification.
            /// Callers delete Denied notifications at the platform.
            /// </summary>
            public static VerificationResult VerifyNotification(NotificationEventArgs e, out Models.NotificationInfo.VdDetails details)
            {
                Tizen.Applications.Bundle bundle;
                string serviceId;
                if (!e.TryGetVDDetails(out bundle) || !bundle.TryGetItem("service_id", out serviceId))
                {
                    bool hasBundle = bundle != null;
                    NotiLogger.Info("system notification hasBundle ? " + hasBundle.ToString());
                    if (hasBundle)
                    {
                        details = new Models.NotificationInfo.VdDetails(bundle);
                    }
                    else
                    {
                        details = null;
                    }

                    return VerificationResult.Allowed;
                }
                else
                {
                    NotiLogger.Info("service notification");
                    details = new Models.NotificationInfo.VdDetails(bundle);
                    return IsAllowedNotification(details) ? VerificationResult.Allowed : VerificationResult.Denied;
                }
            }

            /// <summary>
            /// Returns true for null details. Returns false when the service is unknown or its
            /// on/off option is off. When details carry an ssoId, returns false unless it equals
            /// the current login id.
            /// </summary>
            public static bool IsAllowedNotification(Models.NotificationInfo.VdDetails details)
            {
                if (details == null)
                {
                    return true;
                }

                NotiLogger.Info("ServiceId : " + details.serviceid);

                Models.ServiceInfo service = Common.NotificationSetting.GetService(details.serviceid);
                if (service == null || !service.service_onoff_option)
                {
                    NotiLogger.Error("this notification is not allowed.");
                    return false;
                }

                // A null ssoId skips the account check entirely, so such service notifications
                // pass on the service switch alone.
                if (details.ssoId != null)
                {
                    string currentSsoId = GetCurrentSsoId();
                    NotiLogger.Info("data.ssoId : " + details.ssoId);
                    // GetCurrentSsoId yields null on failure, so any non-null ssoId is rejected
                    // when no login can be read.
                    if (details.ssoId != currentSsoId)
                    {
                        NotiLogger.Error("the accout(" + details.ssoId + ") doesn't match the current account(" + currentSsoId + ").");
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns the login id only when GetLoginInfo reports 0. Returns null on a non-zero
            /// result, InvalidOperationException or PlatformNotSupportedException.
            /// </summary>
            private static string GetCurrentSsoId()
            {
                try
                {
                    Tizen.TV.Service.Sso.Sso.LoginInfo loginInfo;
                    if (Tizen.TV.Service.Sso.Sso.GetLoginInfo(out loginInfo) == 0)
                    {
                        return loginInfo.LoginId;
                    }
                }
                catch (InvalidOperationException e)
                {
                    NotiLogger.Error("Failed to get sso id : InvaildOperationException - " + e.Message);
                }
                catch (PlatformNotSupportedException e)
                {
                    NotiLogger.Error("Failed to get sso id : PlatformNotSupportedException - " + e.Message);
                }

                return null;
            }
        }

        /// <summary>
        /// Cached list, newest first, because added items are inserted at index 0. It is replaced
        /// wholesale whenever CheckListState loads from the platform.
        /// </summary>
        private static IList<NotificationEventArgs> notificationList;
        /// <summary>
        /// The single retry timer. It is non-null only while event registration is still being
        /// retried.
        /// </summary>
        private static Tizen.NUI.Timer uiThreadTimer;
        /// <summary>
        /// Holds -99 until the first Added event records its UniqueNumber. After that, further
        /// Added events with that same number are ignored.
        /// </summary>
        public static int initialUniqueNumber = -99;

        internal enum NotificationListLoadState
        {
            UnLoaded,
            Loaded,
            Failed,
        }

        /// <summary>
        /// Only Loaded short-circuits CheckListState, so UnLoaded and Failed both cause a fresh
        /// GetList on the next call.
        /// </summary>
        internal static NotificationListLoadState listState = NotificationListLoadState.UnLoaded;
        internal static bool IsCallbackRegisterd { get; set; } = false;

        static NotificationDataProvider()
        {
            notificationList = new List<NotificationEventArgs>();
        }

        /// <summary>
        /// Calling Init again after a successful registration does nothing. If the listener manager
        /// throws InvalidOperationException, registration is left to TryRegisterNotificationEvents
        /// on the retry timer.
        /// </summary>
        public static void Init()
        {
            if (IsCallbackRegisterd)
            {
                return;
            }

            NotiLogger.Info("register NotificationListenerManager events ...");
            try
            {
                NotificationListenerManager.Added += OnNotificationAdded;
                NotificationListenerManager.Updated += OnNotificationUpdated;
                NotificationListenerManager.Deleted += OnNotificationDeleted;
                IsCallbackRegisterd = true;
            }
            catch (InvalidOperationException e)
            {
                NotiLogger.Error("DataProviderMaster is not ready " + e.Message);
                CreateRetryTimer(TryRegisterNotificationEvents);
            }
        }

        #region public functions

        /// <summary>
        /// Returns the live cached list, not a copy, so callers see later event updates. It throws
        /// InvalidOperationException if the first load fails.
        /// </summary>
        public static IList<NotificationEventArgs> GetNotificationEventArgsList()
        {
            NotiLogger.Info("GetList");
            CheckListState();
            NotiLogger.Info("GetList Done");
            return notificationList;
        }

        public static int GetNotificationCount()
        {
            CheckListState();

            return notificationList.Count;
        }

        internal enum EventType
        {
            Added,
            Updated,
            Deleted,
        }

        /// <summary>
        /// A failed load is swallowed here and the event is dropped from the cache. Added with an
        /// unknown number goes to the front. Updated with an unknown number is only logged. A known
        /// number is replaced in place, so its position is kept. The vconf count is republished
        /// after every event that gets past the load.
        /// </summary>
        internal static void SyncronizeNotificationList(int uniqueNumber, EventArgs e, EventType eventType)
        {
            try
            {
                CheckListState();
            }
            catch
            {
                return;
            }

            NotiLogger.Info("ProcessEvent");
            int index = FindIndex(uniqueNumber);
            switch (eventType)
            {
                case EventType.Added:
                case EventType.Updated:
                    {
                        NotificationEventArgs eventArgs = e as NotificationEventArgs;
                        if (e == null)
                        {
                            return;
                        }
                        if (index == -1)
                        {
                            if (eventType == EventType.Added)
                            {
                                notificationList.Insert(0, eventArgs);
                            }
                            else
                            {
                                NotiLogger.Debug($"notification not found. ({uniqueNumber})");
                            }
                        }
                        else
                        {
                            notificationList.RemoveAt(index);
                            notificationList.Insert(index, eventArgs);
                        }
                        // An insert at the front can push the count to 100. The cap then removes
                        // index 99, which is the oldest entry.
                        CheckNotificationLimit(ref notificationList);
                        break;
                    }

                case EventType.Deleted:
                    {
                        if (index == -1)
                        {
                            NotiLogger.Debug($"notification not found. ({uniqueNumber})");
                        }
                        else
                        {
                            notificationList.RemoveAt(index);
                        }
                        break;
                    }
            }

            SetNotificationCount(notificationList.Count);
        }

        #endregion public functions

        #region internal functions

        /// <summary>
        /// When the list is not yet Loaded, the new item is not patched in here. It is left for the
        /// next full load by CheckListState. The view is notified either way.
        /// </summary>
        internal static void VerifyNotificationAndInvokeAddedCallback(NotificationEventArgs e)
        {
            NotiLogger.Error($@"Added Noti Info : Caller : " + e.AppID + " Title : " + e.Title + " Message : " + e.Content + " / Tag : " + e.Tag + " / UniqueNumber :" + e.UniqueNumber);
            Models.NotificationInfo.VdDetails details;
            if (NotificationVerifier.VerifyNotification(e, out details) == NotificationVerifier.VerificationResult.Denied)
            {
                NotificationListenerManager.Delete(e.AppID, e.UniqueNumber);
                return;
            }
            var data = new Models.NotificationInfo(e);
            data.Details = details;

            if (listState == NotificationListLoadState.Loaded)
            {
                SyncronizeNotificationList(e.UniqueNumber, e, EventType.Added);
            }
            ViewManager.Instance.OnNotificationAdded(data);
        }

        /// <summary>
        /// Loads the list from the platform once. It applies the cap and publishes the count before
        /// setting Loaded, so a failure inside GetList leaves the state at Failed and rethrows it
        /// wrapped in InvalidOperationException.
        /// </summary>
        internal static void CheckListState()
        {
            if (listState == NotificationListLoadState.Loaded)
            {
                return;
            }

            // get notification list and set to notification count
            try
            {
                notificationList = NotificationListenerManager.GetList();
            }
            catch (Exception e)
            {
                Tizen.Log.Error("NOTIFICATION_UI_APP", "Failed to get notification list.");

                listState = NotificationListLoadState.Failed;
                throw new InvalidOperationException("load notification failed ", e);
            }

            CheckNotificationLimit(ref notificationList);
            SetNotificationCount(notificationList.Count);
            listState = NotificationListLoadState.Loaded;
            NotiLogger.Info("Done");
        }

        #endregion internal functions

        #region private functions

        /// an event handler called by NotificationService when a notification is added.
        internal static void OnNotificationAdded(object sender, NotificationEventArgs e)
        {
            // Example: with initialUniqueNumber at -99, an event with number 5 passes and stores
            // 5. A later Added event with number 5 returns here without being processed.
            if (initialUniqueNumber == e.UniqueNumber)
            {
                return;
            }
            if (initialUniqueNumber == -99)
            {
                initialUniqueNumber = e.UniqueNumber;
            }

            VerifyNotificationAndInvokeAddedCallback(e);
        }

        /// <summary>
        /// Unlike Added, updates always reach SyncronizeNotificationList, which loads the list if
        /// needed. The view is updated before the cache.
        /// </summary>
        private static void OnNotificationUpdated(object sender, NotificationEventArgs e)
        {
            Models.NotificationInfo.VdDetails details;
            if (NotificationVerifier.VerifyNotification(e, out details) == NotificationVerifier.VerificationResult.Denied)
            {
                NotificationListenerManager.Delete(e.AppID, e.UniqueNumber);
                return;
            }

            var data = new Models.NotificationInfo(e);
            data.Details = details;

            ViewManager.Instance.OnNotificationUpdate(data);
            SyncronizeNotificationList(e.UniqueNumber, e, EventType.Updated);
        }

        /// <summary>
        /// The cache is patched before the view is told. A number not in the cache is only logged.
        /// </summary>
        private static void OnNotificationDeleted(object sender, NotificationDeleteEventArgs e)
        {
            SyncronizeNotificationList(e.UniqueNumber, e, EventType.Deleted);
            ViewManager.Instance.OnNotificationDeleted(e.UniqueNumber);
        }

        #endregion private functions

        /// <summary>
        /// Writes the count to the vconf key so that other readers of that key can see it.
        /// </summary>
        private static void SetNotificationCount(int count)
        {
            Vconf.SetInt("db/notification/noti_count", count);
            NotiLogger.Info(count.ToString());
        }

        /// <summary>
        /// Keeps at most 99 entries. Each entry beyond that is deleted both at the platform and
        /// from the list. Example: with 101 entries, index 99 is removed twice, leaving 99.
        /// </summary>
        private static void CheckNotificationLimit(ref IList<NotificationEventArgs> notificationList)
        {
            if (notificationList == null)
            {
                return;
            }
            NotiLogger.Info("Check maximum number of notifications");
            while (notificationList.Count > 99)
            {
                var notilist = notificationList[99];
                NotiLogger.Info(string.Format("maximum count of notifications has been reached. deletes oldest noti. UniqueNumber({0}) AppID({1}) Message({2})",
                                              notilist.UniqueNumber, notilist.AppID, notilist.Content));
                NotificationListenerManager.Delete(notilist.AppID, notilist.UniqueNumber);
                notificationList.RemoveAt(99);
            }
        }

        /// <summary>
        /// Linear search by UniqueNumber. It returns -1 when nothing matches and the first match if
        /// the number appears twice.
        /// </summary>
        private static int FindIndex(int uniqueNumber)
        {
            for (int index = 0; index < notificationList.Count; index++)
            {
                if (notificationList[index].UniqueNumber == uniqueNumber)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates the timer only if none exists, so a repeated failure in Init during a retry does
        /// not stack timers.
        /// </summary>
        private static void CreateRetryTimer(Tizen.NUI.EventHandlerWithReturnType<object, Tizen.NUI.Timer.TickEventArgs, bool> callback)
        {
            if (uiThreadTimer == null)
            {
                uiThreadTimer = new Tizen.NUI.Timer(2000);
                uiThreadTimer.Tick += callback;
                uiThreadTimer.Start();
            }
        }

        internal static void RemoveRetryTimer()
        {
            if (uiThreadTimer != null)
            {
                uiThreadTimer.Stop();
                uiThreadTimer.Dispose();
                uiThreadTimer = null;
            }
        }

        /// <summary>
        /// The return value tells the NUI timer whether to keep ticking. While registration has not
        /// succeeded, each tick calls Init and returns true. On the first tick after success, the
        /// timer is removed and false is returned.
        /// </summary>
        private static bool TryRegisterNotificationEvents(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            if (!IsCallbackRegisterd)
            {
                Init();
                return true;
            }

            NotiLogger.Error("DataProviderMastere is now available");
            RemoveRetryTimer();

            return false;
        }
    }
}
