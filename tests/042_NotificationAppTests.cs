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
    }
}
