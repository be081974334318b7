using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Tizen.Applications.NotificationEventListener;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The notification service (043) on the stand-in host: each test runs the program with its own shared folder
    /// (TZ_USER_SHARE) and its own notification store (TV_NOTIFICATIONS), and reads what the service posted through the
    /// listener's side of the notification stand-in, as the notification app does.
    /// </summary>
    public class NotificationServiceTests : IDisposable
    {
        const string Service = "Com.Quavilor.TV.NotificationServiceApp/bin/Debug/net10.0/Com.Quavilor.TV.NotificationServiceApp.dll";
        const string Request = "appcontrol http://tizen.org/appcontrol/operation/default ";
        readonly string root = Path.Combine(Path.GetTempPath(), "h15-service-" + Guid.NewGuid().ToString("N"));

        public NotificationServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "share"));
            StandInRun.Environment["TZ_USER_SHARE"] = Path.Combine(root, "share");
            StandInRun.Environment["TV_NOTIFICATIONS"] = Path.Combine(root, "notifications");
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.notification-serviceapp";
            Environment.SetEnvironmentVariable("TV_NOTIFICATIONS", Path.Combine(root, "notifications"));
        }

        public void Dispose()
        {
            StandInRun.Environment.Clear();
            Environment.SetEnvironmentVariable("TV_NOTIFICATIONS", null);
            Directory.Delete(root, true);
        }

        string Shared => Path.Combine(root, "share", ".notification");

        static string Run(string commands) => StandInRun.Run(Service, commands);

        [Fact]
        public void StartsRegistersWithPushAndPostsThePushTestMessage()
        {
            Run("wait 300\n" + Request + "test=5\nexit\n");

            Assert.Contains("regId stored", StandInRun.LastError);
            var posted = Assert.Single(NotificationListenerManager.GetList());
            Assert.Equal("com.quavilor.tv.notification-serviceapp", posted.AppID);
            Assert.Equal("Test Notification", posted.Title);
            var buttons = posted.GetStyle<NotificationEventArgs.ActiveStyleArgs>().Button;
            Assert.Equal(new[] { "OK", "Cancel" }, buttons.Select(b => b.Text));
            Assert.Equal("org.tizen.alert-syspopup", buttons[0].Action.ApplicationId);
            Assert.Equal("com.quavilor.vd.notification.search", posted.GetExtraData("vd_details").GetItem<string>("service_id"));
        }

        [Fact]
        public void DownloadedImagesAreRecordedAndRemovedOnceTheirNotificationIsGone()
        {
            // The test message names images on two outside hosts: the proxy setting points them at this machine.
            using (var images = new ImageServer())
            {
                StandInRun.Environment["http_proxy"] = images.Url;
                Run(Request + "test=11\nexit\n");
            }

            var posted = Assert.Single(NotificationListenerManager.GetList());
            Assert.StartsWith(Shared, posted.Icon);
            Assert.True(File.Exists(posted.Icon) && File.Exists(posted.SubIcon));
            Assert.True(File.Exists(Path.Combine(Shared, ".resource-list.db")));

            // The notification goes (the app deletes it); the service's next end removes the images it recorded.
            NotificationListenerManager.Delete(posted.AppID, posted.UniqueNumber);
            Run("exit\n");
            Assert.False(File.Exists(posted.Icon) || File.Exists(posted.SubIcon));
        }

        [Fact]
        public void OcfNotificationOfAnAllowedCodeIsPostedUnderTheIoTServiceAndNoOtherNorAMalformedOne()
        {
            Run(Request + "ocf_noti={\"x.com.quavilor.code\":\"DA_WM_E_5E\",\"x.com.quavilor.data\":{\"dname\":\"Washer\",\"dt\":\"oic.d.washer\"},\"x.org.iotivity.ns.contenttext\":\"Cycle_finished\"}\n" +
                Request + "ocf_noti={\"x.com.quavilor.code\":\"DA_XX_E_1\",\"x.com.quavilor.data\":{\"dname\":\"Oven\"}}\n" +
                Request + "ocf_noti={\"x.com.quavilor.code\":\n" + "exit\n");

            var posted = Assert.Single(NotificationListenerManager.GetList());
            Assert.Equal("Washer", posted.Title);
            Assert.Equal("Cycle_finished", posted.Content);
            Assert.Equal("com.quavilor.notification.iot", posted.GetExtraData("vd_details").GetItem<string>("service_id"));
            Assert.Equal("Close", posted.GetStyle<NotificationEventArgs.ActiveStyleArgs>().Button.Single().Text);
        }

        [Fact]
        public void SkipFilterNamingTheTvKeepsTheMessageOff()
        {
            Run(Request + "test=20\n" + Request + "test=21\nexit\n");

            Assert.Contains("Skip this message", StandInRun.LastError);
            Assert.Single(NotificationListenerManager.GetList());
        }

        [Fact]
        public void SameTagUpdatesTheNotificationInPlace()
        {
            Run(Request + "test=5\n" + Request + "test=5\nexit\n");

            Assert.Single(NotificationListenerManager.GetList());
            Assert.Contains("I/Notification: Notification.cs: Update", StandInRun.LastError);
        }

        [Fact]
        public void AppIdRegistersOneAppsServiceAndScanRegistersEveryAppCarryingTheMetadata()
        {
            Run(Request + "appid=Wx8kT2mQ4r.WeatherNow\n" + Request + "__OSP_LAUNCH_TYPE__=datacontrol\n" +
                "datacontrol service_id get service_id\n" + Request + "cmd=scan_package_info\n" +
                "datacontrol service_id get service_id\nexit\n");

            var answers = StandInRun.LastError.Split('\n').Where(l => l.Contains("HostRequest") && l.Contains("get service_id")).ToList();
            Assert.Equal(2, answers.Count);
            Assert.EndsWith("True service_id,Wx8kT2mQ4r.WeatherNow", answers[0]);
            Assert.EndsWith("True service_id,Wx8kT2mQ4r.WeatherNow,service_id,vUf39tzQ3s.UniversalGuide", answers[1]);
        }

        [Fact]
        public void ScanRegistersTheNextAppWhenOneAppsServiceFileIsCutShort()
        {
            // The Guide's file (scanned first) ends mid-way; the Weather app's service is registered all the same.
            string guide = Path.Combine(root, "guide");
            Directory.CreateDirectory(Path.Combine(guide, "shared", "res"));
            File.WriteAllText(Path.Combine(guide, "shared", "res", "noti_service.json"), "{\"service_id\":");
            string device = Path.Combine(root, "device.json");
            File.WriteAllText(device, File.ReadAllText(Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Service), "device.json"))
                .Replace("\"root\": \"packages/vUf39tzQ3s\"", "\"root\": \"" + guide + "\""));

            StandInRun.Run(Service, Request + "__OSP_LAUNCH_TYPE__=datacontrol\n" + Request + "cmd=scan_package_info\n" +
                "datacontrol service_id get service_id\nexit\n", device);

            Assert.Contains(StandInRun.LastError.Split('\n'), l => l.Contains("HostRequest") && l.Contains("get service_id") && l.EndsWith("True service_id,Wx8kT2mQ4r.WeatherNow"));
        }

        [Fact]
        public void DataControlProviderAnswersAGetAndASetOfAServicesOnOffOption()
        {
            Run(Request + "firstboot=1\n" + Request + "__OSP_LAUNCH_TYPE__=datacontrol\n" +
                "datacontrol Wx8kT2mQ4r.WeatherNow set service_onoff_option false\n" +
                "datacontrol Wx8kT2mQ4r.WeatherNow get service_onoff_option\n" +
                "datacontrol vUf39tzQ3s.UniversalGuide get service_onoff_option\nexit\n");

            string log = StandInRun.LastError;
            Assert.Contains("set Wx8kT2mQ4r.WeatherNow service_onoff_option=false: True", log);
            Assert.Contains("data change Wx8kT2mQ4r.WeatherNow MapRemove service_onoff_option=false", log);
            Assert.Contains("get Wx8kT2mQ4r.WeatherNow service_onoff_option: True service_onoff_option,false", log);
            Assert.Contains("get vUf39tzQ3s.UniversalGuide service_onoff_option: True service_onoff_option,true", log);
        }

        [Fact]
        public void TuneAndDeeplinkButtonEventsGoThroughSeal()
        {
            Run(Request + "NotiEvent=Tune tune_type=antenna Major=9 Minor=1 ServiceId=1002\n" +
                Request + "NotiEvent=Deeplink Appld=vUf39tzQ3s.UniversalGuide ContentId=42\nwait 500\nexit\n");

            string log = StandInRun.LastError;
            Assert.Contains("I/Seal: tune TuneHelper.setAntennaUsingPrgSrcId {\"type\":\"Antenna\",\"major\":0,\"minor\":0,\"programSourceId\":\"1002\"}", log);
            Assert.Contains("I/Seal: launch LaunchHelper.launchApp {\"type\":\"deeplink\",\"appId\":\"vUf39tzQ3s.UniversalGuide\"", log);
            Assert.Contains("\"contentId\":\"42\"", log);
        }

        [Fact]
        public void SmartHubResetDeletesTheNotificationsAndTheSharedFiles()
        {
            Run(Request + "firstboot=1\n" + Request + "test=5\n" + "vconf db/notification-service/reset 0\n" + Request + "smarthub_reset=1\nexit\n");

            Assert.Empty(NotificationListenerManager.GetList());
            Assert.False(File.Exists(Path.Combine(Shared, ".notification-serviceapp.db")));
            Assert.Contains("reset resource dir:", StandInRun.LastError);
        }

        [Fact]
        public void ServiceEndsItselfOnceItsWorkIsDone()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Run(Request + "test=5\nwait 30000\n");

            Assert.Contains("exit app", StandInRun.LastError);
            Assert.True(watch.ElapsedMilliseconds < 25000);
        }

        /// <summary>A web server on this machine that answers every image request with a few bytes.</summary>
        sealed class ImageServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();

            public ImageServer()
            {
                int port = 18000 + Environment.ProcessId % 1000;
                Url = "http://localhost:" + port + "/";
                listener.Prefixes.Add("http://*:" + port + "/");
                listener.Start();
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            var context = listener.GetContext();
                            context.Response.OutputStream.Write(new byte[] { 0x89, 0x50, 0x4e, 0x47 });
                            context.Response.Close();
                        }
                        catch (HttpListenerException)
                        {
                            return;
                        }
                    }
                }) { IsBackground = true }.Start();
            }

            public string Url { get; }

            public void Dispose() => listener.Close();
        }
    }
}
