/*
 * Wraps the notification listener service and the NotificationDataProvider cache behind one lazily
 * created instance. The async getters first poll the provider until its list is loaded or the
 * token is cancelled, then build NotificationInfo objects or return a count. A deletion goes to
 * the listener manager first, then updates the provider's list, then sends a Deleted event.
 * Sending a user event first launches the app control that the notification attached for that kind
 * of event, then forwards the event to the listener service.
 */
using Com.Quavilor.TV.NotificationApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Applications.NotificationEventListener;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// Offer the notification data.
    /// </summary>
    /// <seealso cref="Com.Quavilor.TV.NotificationApp.Models.NotificationInfo"/>
    /// <seealso cref="Tizen.Applications.NotificationEventListener.NotificationListenerManager"/>
    /// <seealso cref="Tizen.Applications.NotificationEventListener.NotificationEventArgs"/>
    /// <seealso cref="Com.Quavilor.TV.NotificationApp.NotificationDataProvider"/>
    internal class NotificationDataController
    {
        /// <summary>
        /// Set on the first read of Instance and reused afterwards; the constructor is private, so
        /// Instance is the only way to reach an object.
        /// </summary>
        private static NotificationDataController instance;

        /// <summary>
        /// Instance of NotificationDataController.
        /// </summary>
        public static NotificationDataController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NotificationDataController();
                }

                return instance;
            }
        }

        private NotificationDataController()
        {
        }

        /// <summary>
        /// Async get notification list.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task<List<NotificationInfo>> GetNotificationListAsync(CancellationToken cts)
        {
            // Waiting is skipped when the provider already reports Loaded. Otherwise the wait can
            // end by cancellation, so the token is checked afterwards and an
            // OperationCanceledException is thrown instead of reading an unloaded list.
            if (NotificationDataProvider.listState != NotificationDataProvider.NotificationListLoadState.Loaded)
            {
                await WaitForDataProviderMaster(cts);
                cts.ThrowIfCancellationRequested();
            }

            var argsList = NotificationDataProvider.GetNotificationEventArgsList();
            List<NotificationInfo> result = new List<NotificationInfo>();
            // One NotificationInfo is made per event-args entry, in the provider's order; an empty
            // provider list gives an empty result.
            foreach (var notiArgs in argsList)
            {
                result.Add(new NotificationInfo(notiArgs));
            }

            NotiLogger.Debug("done");
            return result;
        }

        /// <summary>
        /// Async get notification count.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task<int> GetNotificationCountAsync(CancellationToken cts)
        {
            if (NotificationDataProvider.listState != NotificationDataProvider.NotificationListLoadState.Loaded)
            {
                await WaitForDataProviderMaster(cts);
                cts.ThrowIfCancellationRequested();
            }

            // Same wait-then-check sequence as the list getter, but the count comes straight from
            // the provider without building NotificationInfo objects.
            return NotificationDataProvider.GetNotificationCount();
        }

        private async Task WaitForDataProviderMaster(CancellationToken cts)
        {
            // Polls every two seconds until the provider reports Loaded or cancellation is
            // requested. Because Task.Delay is not given the token, a cancellation is seen at the
            // next loop check, up to about two seconds later.
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // An InvalidOperationException from the state check is swallowed, so the loop
                    // simply waits and tries again.
                    NotificationDataProvider.CheckListState();
                    if (NotificationDataProvider.listState == NotificationDataProvider.NotificationListLoadState.Loaded)
                    {
                        break;
                    }
                }
                catch (InvalidOperationException)
                {
                }

                await Task.Delay(2000);
            }
        }

        /// <summary>
        /// Delete a notification which has uniqueId.
        /// </summary>
        /// <param name="appID">App ID of the notification.</param>
        /// <param name="uniqueId">Unique ID of the notification.</param>
        public void Delete(string appID, int uniqueId)
        {
            try
            {
                // If the service delete throws InvalidOperationException, the provider sync and
                // the Deleted event are skipped and only an error is logged.
                NotificationListenerManager.Delete(appID, uniqueId);
                // Passes null event args with the Deleted type so the provider drops this uniqueId
                // from its cached list after the service delete succeeds.
                NotificationDataProvider.SyncronizeNotificationList(uniqueId, null, NotificationDataProvider.EventType.Deleted);
                SendEvent(uniqueId, UserEventType.Deleted);
            }
            catch (InvalidOperationException)
            {
                NotiLogger.Error($"Failed to Delete a notification ({uniqueId} {appID})");
            }
        }

        /// <summary>
        /// Delete all notifications.
        /// </summary>
        public void DeleteAll()
        {
            NotificationListenerManager.DeleteAll();
        }

        /// <summary>
        /// Delete notifications which set auto remove.
        /// </summary>
        public void DeleteExpiredNotifications()
        {
            IList<NotificationEventArgs> argsList = null;

            try
            {
                // Any failure reading the provider list is logged as "canceled" and ends the sweep
                // with nothing deleted.
                argsList = NotificationDataProvider.GetNotificationEventArgsList();
            }
            catch (Exception )
            {
                NotiLogger.Debug("canceled");
                return;
            }

            if (argsList.Count == 0)
            {
                return;
            }

            var sb = new StringBuilder();
            // Reverse iter is for index to be lower.
            for (var i = argsList.Count - 1; i >= 0; i--)
            {
                var noti = new NotificationInfo(argsList[i]);
                if (noti.IsAutoRemove)
                {
                    // Tick difference divided by 10,000,000 ticks per second gives whole seconds,
                    // assuming CreateTime is in ticks. Example: 450,000,000 ticks elapsed gives
                    // 45, which meets a DataRemoveTimeOut of 30, so the notification is deleted.
                    var duration = (DateTime.Now.Ticks - noti.CreateTime) / (10000L * 1000L);
                    sb.Append("uid : ").Append(noti.UniqueId).Append(" elapseTime : ").Append(duration)
                        .Append(" DeleteTimeout : ").Append(noti.DataRemoveTimeOut);

                    NotiLogger.Info(sb.ToString());
                    // Cleared so the next auto-remove entry logs only its own line.
                    sb.Clear();

                    if (duration >= noti.DataRemoveTimeOut)
                    {
                        NotiLogger.Info($"{noti.UniqueId} is expired");
                        Delete(noti.AppID, noti.UniqueId);
                    }
                }
            }
            sb = null;
        }

        /// <summary>
        /// Send an event to a notification.
        /// </summary>
        /// <param name="info">NotificationInfo object to send event.</param>
        /// <param name="eventType">Event to send to notification.</param>
        public void SendEvent(NotificationInfo info, UserEventType eventType)
        {
            if (info == null)
            {
                NotiLogger.Info("info is null !!");
                return;
            }

            NotiLogger.Info($"_uniqId : {info.UniqueId }  eventType : {eventType}");
            // The app control is launched before the event reaches the service, and a launch
            // failure does not stop the event from being sent.
            SendAppControlByEventType(info, eventType);
            try
            {
                NotificationListenerManager.SendEvent(info.UniqueId, eventType);
            }
            catch (Exception e)
            {
                // Failures to forward the event are logged as warnings and not rethrown to the
                // caller.
                NotiLogger.Warn("SendEvent Failed " + e.Message);
            }
        }

        /// <summary>
        /// Send an event to a notification by uid.
        /// </summary>
        /// <param name="uid">Id of notification to send event.</param>
        /// <param name="eventType">Event to send to notification.</param>
        public void SendEvent(int uid, UserEventType eventType)
        {
            try
            {
                // Used by Delete with only an id, so no app control is launched on this path.
                NotificationListenerManager.SendEvent(uid, eventType);
            }
            catch (Exception e)
            {
                NotiLogger.Warn("SendEvent Failed " + e.Message);
            }
        }

        /// <summary>
        /// Send AppControl object by event type.
        /// </summary>
        /// <param name="info">NotificationInfo object to send event.</param>
        /// <param name="eventType">Event to send to notification.</param>
        public void SendAppControlByEventType(NotificationInfo info, UserEventType eventType)
        {
            // Notifications without active-style data have no hidden-action app controls, so
            // nothing is launched.
            if (info == null || info.ActiveStyleArgs == null)
            {
                return;
            }

            Tizen.Applications.AppControl appControl = null;
            // All three buttons, ActionComplete and UserClosed share the user-action app control.
            // Any event type not listed leaves appControl null, so nothing is launched.
            switch (eventType)
            {
                case UserEventType.Button1:
                case UserEventType.Button2:
                case UserEventType.Button3:
                case UserEventType.ActionComplete:
                case UserEventType.UserClosed:
                    appControl = info.ActiveStyleArgs.HiddenByUserAction;
                    break;
                case UserEventType.ExternalClosed:
                    appControl = info.ActiveStyleArgs.HiddenByExternalAction;
                    break;
                case UserEventType.TimeOut:
                    appControl = info.ActiveStyleArgs.HiddenByTimeoutAction;
                    break;
            }

            if (appControl == null)
            {
                return;
            }

            try
            {
                // Launch errors are logged in full and swallowed so that SendEvent can still
                // forward the event.
                Tizen.Applications.AppControl.SendLaunchRequest(appControl);
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.ToString());
            }
        }
    }
}
