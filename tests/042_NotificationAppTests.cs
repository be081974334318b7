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
        const string App = "042_ComQuavilorTVNotificationApp/bin/Debug/net10.0/Com.Quavilor.TV.NotificationApp.dll";
        const string Service = "043_ComQuavilorTVNotificationService/bin/Debug/net10.0/Com.Quavilor.TV.NotificationServiceApp.dll";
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

            Assert.Contains("launch app=org.tizen.alert-syspopup", StandInRun.LastError);
            Assert.Contains("text=\"There are no notifications.\"", dump);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "notifications"), "*.json"));
        }

        [Fact]
        public void AnExpiredAlarmDeletesOnlyAWellFormedNotificationOfThatApp()
        {
            PostTestNotification();

            // Without the package after the comma the alarm is only logged; with it the notification goes.
            StandInRun.Run(App, Request + "expired_notification=1\nwait 300\nexit\n");
            Assert.Contains("Failed to parse expiredInfo", StandInRun.LastError);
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
