using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The notification app (042) on the stand-in host, with its own shared folder (TZ_USER_SHARE) and its own
    /// notification store (TV_NOTIFICATIONS), which the notification service (043) posts into.
    /// </summary>
    public class NotificationAppTests : IDisposable
    {
        const string App = "Com.Quavilor.TV.NotificationApp/bin/Debug/net10.0/Com.Quavilor.TV.NotificationApp.dll";
        const string Service = "Com.Quavilor.TV.NotificationServiceApp/bin/Debug/net10.0/Com.Quavilor.TV.NotificationServiceApp.dll";
        const string Request = "appcontrol http://tizen.org/appcontrol/operation/default ";
        readonly string root = Path.Combine(Path.GetTempPath(), "h15b-app-" + Guid.NewGuid().ToString("N"));

        public NotificationAppTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "share"));
            StandInRun.Environment["TZ_USER_SHARE"] = Path.Combine(root, "share");
            StandInRun.Environment["TV_NOTIFICATIONS"] = Path.Combine(root, "notifications");
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-app";
        }

        public void Dispose()
        {
            StandInRun.Environment.Clear();
            Directory.Delete(root, true);
        }

        [Fact]
        public void StartsWithTheCenterView()
        {
            string dump = StandInRun.Run(App, Request + "view=center\nwait 800\ndump\nexit\n");

            Assert.Contains("NotificationCenterView name=\"NotiCenterHome\"", dump);
            Assert.Contains("text=\"There are no notifications.\"", dump);
            Assert.True(File.Exists(Path.Combine(root, "share", ".notification", ".notification-serviceapp.db")));
        }

        void PostTestNotification()
        {
            // The service registers the test service, then posts its notification (id 1), as a push would.
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-serviceapp";
            StandInRun.Run(Service, "wait 300\n" + Request + "test=17\n" + Request + "test=5\nexit\n");
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-app";
        }

        /// <summary>The request of the app's one launch of the service (what follows "uri= " on its launch line).</summary>
        static string LaunchOfTheService(string log) =>
            Assert.Single(log.Split('\n'), l => l.Contains("launch app=com.quavilor.tv.notification-serviceapp")).Split(" uri= ")[1];

        /// <summary>Runs the service (its data-control provider started, then the commands given), and, while it runs
        /// (once its log holds posted, where given), the app with its commands; the service ends once its log has awaited.
        /// Returns the app's dump and log, the service's log is StandInRun.LastError.</summary>
        static string WithTheServiceRunning(string serviceCommands, string appCommands, string awaited, out string appLog, string posted = "")
        {
            string dump = null, log = null, mark = Path.Combine(Path.GetTempPath(), "tv-standin-ports/com.quavilor.tv.notification-serviceapp/standin.launch.untrusted/listening");
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-serviceapp";
            StandInRun.Run(Service, new Func<string>[]
            {
                () => Request + "__OSP_LAUNCH_TYPE__=datacontrol\n" + serviceCommands,
                () =>
                {
                    for (int i = 0; i < 600 && !File.Exists(mark); i++)
                        System.Threading.Thread.Sleep(100);
                    StandInRun.WaitForLog(posted);
                    StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-app";
                    dump = StandInRun.Run(App, appCommands);
                    log = StandInRun.LastError;
                    StandInRun.WaitForLog(awaited);
                    return "exit\n";
                },
            }, null, new string[0]);
            appLog = log;
            return dump;
        }

        [Fact]
        public void ShowsTheBannerOfANotificationTheServicePosted()
        {
            PostTestNotification();

            string dump = StandInRun.Run(App, Request + "NOTIFICATION_PRIVATE_ID=1\nwait 800\ndump\nexit\n");

            Assert.Contains("NotificationBannerView name=\"NotiBanner\"", dump);
            Assert.Contains("text=\"Test Notification\"", dump);
            Assert.Contains("text=\"Do you want run test popup?\"", dump);
            Assert.DoesNotContain("NotificationCenterView", dump);
        }
    
        [Fact]
        public void CenterDeletesAllNotificationsAfterTheConfirmation()
        {
            PostTestNotification();
            Assert.Single(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));

            // Up reaches the Delete All icon; Return opens the confirmation, whose Delete button has the focus.
            string dump = StandInRun.Run(App, Request + "view=center\nwait 800\nkey Up\nwait 300\nkey Return\nwait 800\nkey Return\nwait 800\ndump\nexit\n");

            Assert.Contains("text=\"There are no notifications.\"", dump);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }
    
        [Fact]
        public void ServiceTurnedOffInTheSettingsShowsNoBanner()
        {
            PostTestNotification();

            string setting = StandInRun.Run(App, Request + "view=setting\nwait 800\nkey Return\nwait 500\ndump\nexit\n");
            Assert.Contains("text=\"> search  Off\"", setting);
            Assert.Contains("turned off", StandInRun.LastError);

            // The notification of the service turned off is deleted, not shown.
            string dump = StandInRun.Run(App, Request + "NOTIFICATION_PRIVATE_ID=1\nwait 800\ndump\nexit\n");
            Assert.DoesNotContain("NotiBanner", dump);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }

        [Fact]
        public void TheRunningAppShowsTheBannerOfANotificationTheServicePostsMeanwhile()
        {
            // The service registers its test service first; the app then runs while the service posts.
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-serviceapp";
            StandInRun.Run(Service, "wait 300\n" + Request + "test=17\nexit\n");
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-app";
            var app = System.Threading.Tasks.Task.Run(() => StandInRun.Run(App, Request + "\nwait 6000\ndump\nexit\n"));
            System.Threading.Thread.Sleep(2500);
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-serviceapp";
            StandInRun.Run(Service, Request + "test=5\nexit\n");

            string dump = app.Result;
            Assert.Contains("NotificationBannerView name=\"NotiBanner\"", dump);
            Assert.Contains("text=\"Test Notification\"", dump);
        }

        [Fact]
        public void ReturnOnABannerButtonInTheCenterLaunchesItsAppControlAndDeletesTheNotification()
        {
            PostTestNotification();

            // The focus starts on the list's first item, its OK button: Return clicks that button.
            string dump = StandInRun.Run(App, Request + "view=center\nwait 800\nkey Return\nwait 800\ndump\nexit\n");

            Assert.Single(StandInRun.LastError.Split('\n'), l => l.Contains("launch app="));
            Assert.Contains("launch app=org.tizen.alert-syspopup", StandInRun.LastError);
            Assert.Contains("text=\"There are no notifications.\"", dump);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }

        [Fact]
        public void APlainNotificationsTuneButtonLaunchesTheServiceOnceAndItsRequestTunes()
        {
            // An own push message without images or progress, its one button a tune action.
            const string message = "{\"x.com.quavilor.data\":{\"x.com.quavilor.tv.message_type\":\"notification\",\"x.com.quavilor.tv.notification\":{" +
                "\"service_info\":{\"service_id\":\"com.quavilor.vd.notification.search\"},\"message_id\":\"match_1\"," +
                "\"title\":\"Match\",\"message\":\"Kick-off\",\"buttons\":[{\"text_sid\":\"COM_SID_OK\",\"action\":{" +
                "\"action_type\":\"tune\",\"tune_info\":{\"tune_type\":\"antenna\",\"tune_sourceid\":1002}}}]}}}";
            string dump = WithTheServiceRunning("wait 300\n" + Request + "test=17\n" + Request + "ocf_noti=" + message + "\nwait 300\n",
                Request + "NOTIFICATION_PRIVATE_ID=1\nwait 800\ndump\nkey Return\nwait 800\nexit\n", "I/Seal: tune", out string appLog, "post id=1");
            Assert.Contains("text=\"Match\"", dump);
            Assert.Contains("BanerViewType : Basic", appLog);
            Assert.DoesNotContain("ProgressBar", dump);
            LaunchOfTheService(appLog);
            Assert.Single(appLog.Split('\n'), l => l.Contains("launch app="));
            Assert.Contains("I/Seal: tune TuneHelper.setAntennaUsingPrgSrcId", StandInRun.LastError);
            Assert.Contains("\"programSourceId\":\"1002\"", StandInRun.LastError);
        }

        [Fact]
        public void TurningAServiceOffInTheSettingsReachesTheService()
        {
            PostTestNotification();

            // Back closes the settings; the change is launched to the running service, whose data-control provider tells it on.
            WithTheServiceRunning("wait 300\n", Request + "view=setting\nwait 800\nkey Return\nwait 300\nkey XF86Back\nwait 800\nexit\n", "data change", out string appLog);
            Assert.Equal("update_onoff_option=1 changed_service0=com.quavilor.vd.notification.search", LaunchOfTheService(appLog));
            Assert.Contains("data change com.quavilor.vd.notification.search MapRemove service_onoff_option=false", StandInRun.LastError);
        }

        [Fact]
        public void AnExpiredAlarmDeletesOnlyAWellFormedNotificationOfThatApp()
        {
            PostTestNotification();

            // Without the package after the comma the alarm is only logged; with it the notification goes.
            StandInRun.Run(App, Request + "expired_notification=1\nwait 300\nexit\n");
            Assert.Contains("Failed to parse expiredInfo", StandInRun.LastError);
            Assert.Single(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));

            // Another package's notification of that number: there is none, the service's stays.
            StandInRun.Run(App, Request + "expired_notification=1,org.other.pkg\nwait 300\nexit\n");
            Assert.Contains("Failed to Delete a notification (1 org.other.pkg)", StandInRun.LastError);
            Assert.Single(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));

            StandInRun.Run(App, Request + "expired_notification=1,com.quavilor.tv.notification-serviceapp\nwait 300\nexit\n");
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }

        [Fact]
        public void FirstbootResetsTheNotificationsOnlyWhileTheResetIsPending()
        {
            PostTestNotification();

            // The reset key is 1 (done) on the device: firstboot leaves the notification.
            StandInRun.Run(App, Request + "firstboot=1\nwait 300\nexit\n");
            Assert.Single(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));

            StandInRun.Run(App, "vconf db/notification-service/reset 0\n" + Request + "firstboot=1\nwait 300\nexit\n");
            Assert.Contains("reset notification", StandInRun.LastError);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }
    }
}
