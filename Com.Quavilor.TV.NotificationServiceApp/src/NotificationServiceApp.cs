/*
 * Runs a background service that turns push messages and app-control requests into posted
 * notifications, actions and service registrations, and keeps the process alive only while that
 * work is pending. Push messages come in through PushManager events, and app-control requests come
 * in through OnAppControlReceived; both end in HandleNotification or in the key switch of
 * AppControlHandler. Each entry point wraps its work in an ExitManager. ExitManager's static timer
 * and counter decide when the app exits, and the exit is posted back to the main context. The
 * static FirstBoot flag is shared state: the "firstboot" key sets it, and from then on push
 * notifications are marked not visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Notification;
using Tizen.Applications.NotificationEventListener;
using TextResources;
using Tizen.TV.System;
using System.IO;
using Tizen.System;


namespace Com.Quavilor.TV.NotificationServiceApp
{
    class NotificationServiceApp : ServiceApplication
    {
        /// <summary>
        /// Created and subscribed in InitPushManager at the end of OnCreate, so it is still null
        /// when InitResourceDir runs the reset check.
        /// </summary>
        private PushManager pushManager = null;
        public static SynchronizationContext currentContext;
        /**
         * @property FirstBoot
         * property for check first booting state. 
         * This will be changed to true in the source when receiving right 'BC<->NS' appcontrol.
         **/
        public static bool FirstBoot { get; internal set; } = false;

        /**
        * @function ExitApp
        * @brief exit service app.
        */
        public static void ExitApp()
        {
            ComUtil.LOGI("exit app");
            Application.Current.Exit();
        }

        /**
         * @function HandleNotification
         * @brief handle a notification.
         * @param[in] string message received notification
         * @param[in] bool isPushMessage indicate a received notification is push message or not
         */
        private void HandleNotification(string message, bool isPushMessage = false)
        {
            // A null result means the message could not be turned into a notification, so nothing
            // is posted or acted on.
            NotificationInfo notiInfo = NotificationPayloadParser.ParseMessage(message);

            if (notiInfo == null)
            {
                ComUtil.LOGI("notiInfo is null");
                return;
            }

            /* do not show a notification in firstboot state */
            if (isPushMessage == true && FirstBoot == true)
            {
                // Only push messages are hidden while FirstBoot is set; "ocf_noti" and "test"
                // messages from app control keep their parsed visibility.
                notiInfo.VisibleState = false;
            }

            // Message types other than None and Action fall through with no handling, but the
            // parsed info is still disposed below.
            switch (notiInfo.MessageType)
            {
                case NotificationPayloadData.MessageType.None:
                    NotificationController.PostNotifcation(notiInfo);
                    break;
                case NotificationPayloadData.MessageType.Action:
                    ActionHandler.RequestAction(notiInfo.ActionType, notiInfo.Action);
                    break;
            }

            notiInfo.Dispose();
        }


        /**
         * @function OnReceiveNotification
         * @brief callback when receive notification from push API.
         * @param[in] string message received notification
         */
        public void OnReceiveNotification(string message)
        {
            // Constructing the manager restarts the exit timer at 5 seconds and raises the
            // live-object count, so the app cannot exit while the message is handled; leaving the
            // using block lowers the count again.
            using (ExitManager manager = new ExitManager(5))
            {
                HandleNotification(message, true);
            }
        }


        /**
         * @function OnReceiveNotificationError
         * @brief callback when received error message from push API.
         * @param[in] string message received notification error
         */
        public void OnReceiveNotificationError(string message)
        {
            // Any push error ends the service at once, without waiting for the exit timer.
            ExitApp();
        }

        /**
         * @function OnCreate
         * @brief called when service app is created
         */
        protected override void OnCreate()
        {
            // Steps run in a fixed order: the locale and resource paths must be set before the
            // push manager connects, because the reset check inside InitResourceDir reads
            // Resource.Path.SharedRes.
            ComUtil.LOGI("OnCreate");

            /* save context of main thread */
            currentContext = SynchronizationContext.Current;

            // The context is captured before the base call. ExitManager posts its exit through
            // MainContextHandler, so the exit always runs on the main loop and not on a timer
            // thread.
            base.OnCreate();

            /* set an event handler to check unhandled exception */
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            /* set main context of the service app  */
            MainContextHandler.Instance.SetMainContext();
            
            /* init current locale. */
            SetLocale();
            
            /* init resource */
            InitResourceDir();

            /* init push api handler */
            InitPushManager();
        }

        /**
         * @function OnAppControlReceived
         * @brief Called when service app is launched to run with app_control from outside.
         * @param[in] ReceivedAppControlEventArgs args launch option
         */
        protected override void OnAppControlReceived(AppControlReceivedEventArgs args)
        {
            ComUtil.LOGI("OnAppControlReceived");

            // The ExitManager is created before the ExtraData check, so even an empty request
            // restarts the 5-second exit timer, and returning early still disposes it.
            base.OnAppControlReceived(args);

            using (ExitManager manager = new ExitManager(5))
            {
                try
                {
                    ReceivedAppControl rAppControl = args.ReceivedAppControl;
                    if(rAppControl.ExtraData.Count() == 0)
                    {
                        ComUtil.LOGI("ExtraData is null");
                        return;
                    }
                    ComUtil.LOGI("CallerAppId:" + rAppControl.CallerApplicationId);

                    AppControlHandler(rAppControl);
                }
                catch (NullReferenceException e)
                {
                    // Only null references are caught here; other exceptions from the handlers
                    // reach the unhandled-exception logger.
                    ComUtil.LOGE(e.Message);
                }
            }
        }

        /**
         * @function OnTerminate
         * @brief terminate service app.
         */
        protected override void OnTerminate()
        {
            ComUtil.LOGI("OnTerminate");

            base.OnTerminate();

            // Null only if OnCreate never reached InitPushManager.
            if (pushManager != null)
            {
                /* remove event listener */
                pushManager.NotiReceivedEvent -= OnReceiveNotification;
                pushManager.NotiReceivedError -= OnReceiveNotificationError;
            }

            // Runs on every termination, after the push handlers are detached, so no new
            // notification can arrive during the check.
            NotificationController.CheckExpiredResource();

            AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;

            ComUtil.LOGI("complete OnTerminate");
        }

        /**
         * @function OnLowMemory
         * @brief called when device is low memory.
         * @param[in] LowMemoryEventArgs e event argument
         */
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            ComUtil.LOGI("OnLowMemory");

            base.OnLowMemory(e);
        }

        /**
         * @function OnLocaleChanged
         * @brief called when locale of device is changed
         * @param[in] LocaleChangedEventArgs e
         */
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            ComUtil.LOGI("OnLocaleChanged");

            base.OnLocaleChanged(e);
            SetLocale();
        }

        /**
         * @function OnCurrentDomainUnhandledException
         * @brief event handler for unhandled exception.
         * @param[in] System.UnhandledExceptionEventArgs e
         */
        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The handler only logs; it does not stop the runtime from ending the process after an
            // unhandled exception.
            if (e.ExceptionObject is Exception)
            {
                var exceptionObject = e.ExceptionObject as Exception;
                ComUtil.LOGE(exceptionObject.Message);
                ComUtil.LOGE(exceptionObject.StackTrace);
            }
            else
            {
                ComUtil.LOGE("failed to get exception object");
            }
        }

        /**
         * @function AppControlHandler
         * @brief handle app_control
         * @param ReceivedAppControl appControl 
         */
        private void AppControlHandler(ReceivedAppControl appControl)
        {
            /* check key group */
            var keyList = appControl.ExtraData.GetKeys() as List<string>;
            // The keys are used only when GetKeys returns a List<string>; any other collection
            // type is treated as no keys.
            if (keyList == null)
            {
                ComUtil.LOGI("keyList is null");
                return;
            }

            /* parse app control */
            foreach (var key in keyList)
            {
                // Values that are not strings, and empty strings, are skipped, so keys that carry
                // only non-string data never reach the switch.
                var strObj = appControl.ExtraData.Get(key) as string;
                if (string.IsNullOrEmpty(strObj))
                {
                    continue;
                }

                ComUtil.LOGI("key: " + key + ", data: " + strObj);

                /* parsing key */
                switch (key)
                 {
                 case "firstboot":
                     {
                         // FirstBoot is set before services are registered and verified, so push
                         // messages that arrive during that work are already hidden.
                         FirstBoot = true;
                         ServiceController.RegisterServiceByDisclaimerAgree();
                         ServiceController.VerifyService();
                     }
                     break;

                 case "smarthub_reset":
                     // Deletes stored notifications and shared files only if the reset-state value
                     // is still 0.
                     CheckNeedToResetNoti();
                     break;

                 case "ocf_noti":
                     HandleNotification(strObj);
                     break;

                 case "test":
                     // Both the "ocf_noti" and "test" cases pass isPushMessage as false, so
                     // FirstBoot never hides them.
                     HandleNotification(MessageTester.GetTestMessage(strObj));
                     break;

                 case "NotiEvent":
                     if (strObj.Equals("Tune"))
                     {
                         ActionHandler.TuneChannelRequest(appControl);
                     }
                     else if (strObj.Equals("Deeplink"))
                     {
                         ActionHandler.SealRequest(appControl);
                     }
                     break;

                 case "__OSP_DATACONTROL_DATA__":
                     // A second ExitManager nested inside the caller's one restarts the timer at
                     // 10 seconds, which gives the data-provider work a longer window before the
                     // first exit check.
                     using (ExitManager manager = new ExitManager(10))
                     {
                         /* get service ids. Received data from dataprovider is string. */
                         ServiceIdProvider.Instance.AddServiceInfoProvider(strObj);
                     }
                     break;

                 case "__OSP_LAUNCH_TYPE__":
                     if (strObj.Equals("datacontrol"))
                     {
                         ServiceIdProvider.Instance.LoadServiceInfoProvider();
                     }
                     break;

                 case "update_onoff_option":
                     // The value is a count N, and keys changed_service0 to changed_service(N-1)
                     // are read. For example, "2" reads changed_service0 and changed_service1; a
                     // missing or empty entry is skipped.
                     int cnt = int.Parse(strObj);
                     for (int index = 0; index < cnt; index++)
                     {
                         /* update onoff option */
                         string changedInfo = appControl.ExtraData.Get(string.Format("changed_service{0}", index)) as string;
                         if (!string.IsNullOrEmpty(changedInfo))
                         {
                             ComUtil.LOGI("service id:" + changedInfo);
                             ServiceIdProvider.Instance.UpdateServiceInfoProvider(changedInfo);
                         }
                     }
                     break;
                 case "cmd":
                     if (strObj.Equals("scan_package_info"))
                     {
                         /* scan package list again */
                         ServiceController.RegisterServiceByDisclaimerAgree();
                     }
                     break;
                 case "appid":
                     /* register service with appid */
                     ServiceController.RegisterServiceByWas(strObj);
                     break;
                 case "memory":
                     if (strObj.Equals("clear"))
                     {
                         // Only the exact value "clear" forces a full garbage collection; any
                         // other value is ignored.
                         GC.Collect();				
                     }
                     break;
                 default:
                     ComUtil.LOGI( "Do nothing" );
                     break;
                 }
            }
            // The list is cleared only after every key has been handled once.
            keyList.Clear();
        }

        /**
         * @function InitResourceDir
         * @brief make path and check shared/res directory.
         */
        private void InitResourceDir()
        {
            // SharedRes must be set before CheckNeedToResetNoti, which deletes files from that
            // path.
            Resource.Path.AppRes = this.ApplicationInfo.SharedResourcePath;
            Resource.Path.SharedRes = PlatformConfig.GetEnv("TZ_USER_SHARE");
            ComUtil.LOGI("shared dir:" + Resource.Path.SharedRes);

            // The reset runs before the directory is created, so on a fresh reset an existing
            // directory is emptied, and a missing one is only created.
            CheckNeedToResetNoti();
            if (!Directory.Exists(Resource.Path.SharedRes))
            {
                Directory.CreateDirectory(Resource.Path.SharedRes);
                ComUtil.LOGI("create shared resource dir");
            }
        }

        /**
        * @function InitPushManager
        * @brief make push manage as a singleton
        */
        private void InitPushManager()
        {
            // A manager that already exists is reused, but the handlers are added again on every
            // call, so each call adds one more subscription.
            if (pushManager == null)
            {
                pushManager = new PushManager();
            }

            pushManager.NotiReceivedEvent += OnReceiveNotification;
            pushManager.NotiReceivedError += OnReceiveNotificationError;
            pushManager.PushConnect();
        }

        /**
        * @function SetLocale
        * @brief set a locale of TextResources
        */
        private void SetLocale()
        {
            try
            {
                // Both a startup call and a locale change land here, so TextResources always
                // follows the current system culture.
                Resources.Culture = System.Globalization.CultureInfo.CurrentCulture;
                ComUtil.LOGI("locale changed:" + Resources.Culture);
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE("failed to get current locale:" + e.Message);
                // If the current culture is rejected, en-US is used so resource lookups still have
                // a culture.
                Resources.Culture = new System.Globalization.CultureInfo("en-US");
            }
        }
        
        /**
         * @function CheckNeedToResetNoti
         * @brief It will delete all resources and push info if reset state is 0.
         */
        private void CheckNeedToResetNoti()
        {
            try
            {
                int resetState = 0;
                // The reset runs only when the read succeeds (a zero return) and the stored state
                // is 0. Writing 1 at the end makes it run once per reset and not on every launch.
                if (Vconf.GetInt(Resource.Vconf.ResetState, out resetState) == 0 && resetState == 0)
                {
                    /* delete all resources snd push info */
                    ComUtil.LOGI("notification delete all");
                    // Stored notifications are removed first and the count is set to zero, so the
                    // device count matches the empty list.
                    NotificationListenerManager.DeleteAll();

                    /* init noti count for device info */
                    Vconf.SetInt(Resource.Vconf.NotiCount, 0);

                    /* reset directory in case smart hub reset */
                    if (Directory.Exists(Resource.Path.SharedRes))
                    {
                        var files = Directory.EnumerateFiles(Resource.Path.SharedRes);
                        foreach (string file in files)
                        {
                            File.Delete(file);
                            ComUtil.LOGI("delete:" + file);
                        }
                        ComUtil.LOGI("reset resource dir:" + Resource.Path.SharedRes);
                    }
                    
                    /* set a state for complete the deleting */
                    Vconf.SetInt(Resource.Vconf.ResetState, 1);
                    // At startup pushManager is still null and no disconnect happens; later calls
                    // from the "smarthub_reset" key do disconnect.
                    pushManager?.PushDisconnect();
                }
            }
            /* Simply catchs exceptions of its parents */
            catch (IOException e)
            {
                // Only these exception types are caught and logged; any other type propagates to
                // the caller.
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (MethodAccessException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (InvalidOperationException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
        }
    }

    /**
     * @class ExitManager
     * @brief ExitManager to save lifetime of service app before process killing.
     */
    class ExitManager : IDisposable
    {
        /// <summary>
        /// Limits how many timer ticks may pass while the exit conditions are unmet before the exit
        /// is forced.
        /// </summary>
        private const int	MAX_WAITING_COUNT = 15;
        /// <summary>Seconds a data-control request keeps the service alive, as a notification does.</summary>
        public const int TIMEOUT_OPERATION = 5;
        /// <summary>
        /// Counts ticks since the timer started. It is incremented on every tick and is not reset
        /// when the timer is restarted.
        /// </summary>
        private static int waitingCountToExit = 0;
	    /// <summary>
	    /// A single timer is shared by all instances. Each new ExitManager replaces it, so the last
	    /// one created sets the delay.
	    /// </summary>
	    private static Timer exitTimer = null;
        /// <summary>
        /// Number of ExitManager objects not yet disposed; the app exits only after this returns to
        /// zero.
        /// </summary>
        private static int exitObjCount = 0;

        /**
        * @function OnTimerCb
        * @brief callback of exit
        */
        public static void OnTimerCb(object state)
	    {
            // Runs on a timer thread. The first tick comes after the delay given to
            // ResetTimerToExit, and then one every 5 seconds.
            ComUtil.LOGI(string.Format("wait count...{0}", ++waitingCountToExit));

            /* to exit app, complete register and exit object count condition must to be satisfied.
               This api is asynchronous. We have to wait until register is finished. */
            if ((PushManager.IsCompleteRegisterPush == false || exitObjCount != 0) && waitingCountToExit <= MAX_WAITING_COUNT)
            {
                // The app waits while push registration is incomplete or an ExitManager is still
                // live. With the counter starting at 0 and a 5-second delay, a stuck state ends at
                // tick 16, about 5 + 15 × 5 = 80 seconds later.
                return;
            }

            // The timer is stopped before the exit is posted, so later ticks cannot post a second
            // exit.
            exitTimer.Dispose();
            exitTimer = null;
            MainContextHandler.Instance.GetMainContext().Post((a) =>
            {
                NotificationServiceApp.ExitApp();
            }, null);
		}

        /**
        * @function ResetTimerToExit
        * @brief set timer
        */
        public static void ResetTimerToExit(int sec)
        {
            // Disposing the old timer drops its pending tick, so each call moves the first exit
            // check to sec seconds from now.
            if (exitTimer != null)
            {
                exitTimer.Dispose();
            }

            exitTimer = new Timer(OnTimerCb);
            // The due time converts seconds to milliseconds, and the period is fixed at 5000 ms; a
            // sec of 0 ticks at once.
            exitTimer.Change(sec * 1000, 5000);
        }

        /**
        * @function Constructor
        * @brief set exit object count
        * @param[in] int sec seconds to wait
        */
        public ExitManager(int sec = 5)
        {
            // The timer is restarted before the count goes up, so each new unit of work pushes the
            // exit check later.
            ResetTimerToExit(sec);
            exitObjCount++;
            ComUtil.LOGI(string.Format("make exit manager:{0}", exitObjCount));
        }

        /**
        * @function Dispose
        * @brief remove exit object count
        */
        public void Dispose()
        {
            ComUtil.LOGI(string.Format("remove object to exit:{0}", exitObjCount));
            // Dispose does not restart the timer; the next scheduled tick sees the lower count.
            exitObjCount--;
        }
    }
}
