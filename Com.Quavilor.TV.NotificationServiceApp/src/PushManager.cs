/*
 * Connects the app to the Tizen push service and drives registration through the service's state
 * events. PushConnect retries the connection and, once it succeeds, subscribes
 * OnNotificationStateChanged and OnNotificationReceived. The first Unregistered state starts
 * server registration, and the first Registered state stores the registration ID in vconf and asks
 * for unread notifications. Notifications that carry app data are passed to NotiReceivedEvent on a
 * thread-pool task. A StateError disconnects, unsubscribes, resets the per-instance flags and
 * reports through NotiReceivedError.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Tizen.TV.System;
using Tizen.Messaging.Push;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class PushManager
    {
        /// <summary>
        /// Receives the AppData string of each notification, on a worker thread rather than the
        /// event thread.
        /// </summary>
        public Action<String> NotiReceivedEvent { get; internal set; } = null;

        /// <summary>
        /// Receives the state name when the push service reports StateError.
        /// </summary>
        public Action<String> NotiReceivedError { get; internal set; } = null;

        /// <summary>
        /// Static and set only when a Registered event is handled; PushDisconnect resets the
        /// instance flags but not this one.
        /// </summary>
        public static bool IsCompleteRegisterPush { get; internal set; } = false;

        /// <summary>
        /// Identifier passed to PushServiceConnect.
        /// </summary>
        private static readonly string pushAppId = "YOUR_PUSH_APP_ID";

        public void PushConnect()
        {
            ComUtil.LOGI("connect push");

            int cnt = 0;

            // Up to 100 attempts two seconds apart, so this call can block its thread for over
            // three minutes before returning without a connection.
            while (cnt < 100)
            {
                try
                {
                    PushClient.PushServiceConnect(pushAppId);
                    ComUtil.LOGI("succeed to connect");
                    // Handlers are attached only after the connect call succeeds, so a failed
                    // attempt leaves nothing subscribed.
                    PushClient.NotificationReceived += OnNotificationReceived;
                    PushClient.StateChanged += OnNotificationStateChanged;
                }
                catch (InvalidOperationException e)
                {
                    ComUtil.LOGE("invalid operation exception:" + e.Message);
                    ComUtil.LOGE("retry..." + cnt);
                    Thread.Sleep(2000);
                    cnt++;
                    continue;
                }
                catch (Exception e)
                {
                    ComUtil.LOGE("exception:" + e.Message);
                    ComUtil.LOGE("retry..." + cnt);
                    Thread.Sleep(2000);
                    cnt++;
                    continue;
                }
                return;
            }
        }

        /// <summary>
        /// Being async void, this cannot be awaited; the result is only logged, and the later
        /// Registered state event is what moves the flow on.
        /// </summary>
        public async void PushServerRegister()
        {
            ComUtil.LOGI("register push");
            try
            {
                ServerResponse response = await PushClient.PushServerRegister();
                ComUtil.LOGI(string.Format("ServerResult:{0}", response.ServerResult));
                if (response.ServerResult == ServerResponse.Result.Success)
                {
                    ComUtil.LOGI("succeed to register");
                }
                else
                {
                    ComUtil.LOGI("failed to register");
                }
            }
            catch (Exception e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        /// <summary>
        /// Resetting both flags lets the next connection register and store the ID again.
        /// </summary>
        public void PushDisconnect()
        {
            ComUtil.LOGI("disconnect push");
            try
            {
                PushClient.PushServiceDisconnect();
            }
            catch (Exception e)
            {
                ComUtil.LOGE(e.Message);
            }

            // Unsubscribing runs even when the disconnect call threw.
            PushClient.NotificationReceived -= OnNotificationReceived;
            PushClient.StateChanged -= OnNotificationStateChanged;

            statePushConnect = false;
            statePushRegister = false;
        }

        /// <summary>
        /// Called once per connection, after the Registered state is first handled.
        /// </summary>
        public void RequestUnreadMessage()
        {
            try
            {
                PushClient.GetUnreadNotifications();
            }
            catch (InvalidOperationException e)
            {
                ComUtil.LOGE(e.Message);
            }
            catch (Exception e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        /// <summary>
        /// Unlike PushServerRegister this returns a Task, so callers can await unregistration;
        /// failures are only logged.
        /// </summary>
        public async Task UnregisterPushServer()
        {
            ComUtil.LOGI("unregister push");
            try
            {
                await PushClient.PushServerUnregister();
            }
            catch (Exception e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        private void OnNotificationStateChanged(object sender, PushConnectionStateEventArgs args)
        {
            ComUtil.LOGI("OnNotificationStateChanged State:" + args.State);

            switch (args.State)
            {
                case PushConnectionStateEventArgs.PushState.Registered:
                {
                    // Guards against repeated Registered events within one connection.
                    if (!statePushRegister)
                    {
                        // Application is successfully registered with the Push server
                        IsCompleteRegisterPush = true;
                        statePushRegister = true;
                        // Store reg id
                        SetRegId(PushClient.GetRegistrationId());

                        // Request unread message
                        RequestUnreadMessage();
                    }
                }
                break;
                case PushConnectionStateEventArgs.PushState.Unregistered:
                {
                    // Application is connected but not yet registered with the Push server
                    if (!statePushConnect)
                    {
                        statePushConnect = true;

                        // Not awaited, so the handler returns before registration completes;
                        // success shows up as a later Registered event.
                        PushServerRegister();
                    }
                }
                break;
                case PushConnectionStateEventArgs.PushState.StateError:
                {
                    // Push service error
                    PushDisconnect();
                    // PushDisconnect has already reset both flags, so a later PushConnect starts
                    // registration afresh.
                    NotiReceivedError?.Invoke(args.State.ToString());
                }
                break;
            }
        }

        private void OnNotificationReceived(object sender, PushMessageEventArgs args)
        {
            ComUtil.LOGI("OnNotificationReceived");

            if (args == null)
            {
                return;
            }

            ComUtil.LOGI("RequestId:" + args.RequestId);
            ComUtil.LOGI("Sender: " + args.Sender);
            ComUtil.LOGI("SessionInfo: " + args.SessionInfo);
            ComUtil.LOGI("ReceivedAt: " + args.ReceivedAt.ToString());
            ComUtil.LOGI("Message: " + args.Message);
            ComUtil.LOGI("Type: " + args.Type);
            ComUtil.LOGI("AppData: " + args.AppData);

            // Notifications without app data are logged but not forwarded.
            if (String.IsNullOrEmpty(args.AppData))
            {
                ComUtil.LOGE("app data is null");
                return;
            }

            try
            {
                // Runs the callback off the event thread; an exception thrown by the callback is
                // stored in the task and does not reach the catch below.
                Task.Run(() =>
                {
                    NotiReceivedEvent?.Invoke(args.AppData);
                });
            }
            catch (ArgumentNullException e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        /// <summary>
        /// statePushConnect marks that registration was requested, and statePushRegister that the
        /// Registered state was handled, for the current connection.
        /// </summary>
        private bool statePushConnect = false;
        private bool statePushRegister = false;

        private void SetRegId(String regId)
        {
            try
            {
                // Stores the ID in vconf under Resource.Vconf.PushRegId; only a null-argument
                // error is caught here.
                Vconf.SetString(Resource.Vconf.PushRegId, regId);
                ComUtil.LOGI("regId stored");
            }
            catch (ArgumentNullException e)
            {
                ComUtil.LOGE("error:" + e.Message);
            }
        }
    }
}
