using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.ServiceProvider;
using Xunit;

namespace Tests
{
    // The service provider (063) that FirstScreen's start runs: this test process is the outside app, the client half
    // (InfoProvider.Type.User), asking the running program over the message port FS/SERVER.
    [Collection("FirstScreen components")]
    public class ServiceProviderTests
    {
        // FirstScreen runs as its app (its port is com.quavilor.tv.csfs's), Guide on the bar.
        const string DeviceState = @"{ ""self"": ""com.quavilor.tv.csfs"",
            ""apps"": [ { ""id"": ""t1Guide0001.Guide"", ""package"": ""t1Guide0001"", ""label"": ""Guide"" } ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },
            ""webApps"": { ""t1Guide0001.Guide"": { ""tizen_app_id"": ""t1Guide0001.Guide"", ""app_title"": ""Guide"", ""package_name"": ""t1Guide0001"" } } }";

        const string HandOff = @"[{""appId"":""t1Guide0001.Guide"",""appType"":""web"",""launcherApp"":""true"",""title"":""Guide"",""focusedIcon"":""/tmp/g.png"",""normalIcon"":""/tmp/g.png""}]";

        static bool ServerListens(string ports)
        {
            string mark = Path.Combine(ports, "com.quavilor.tv.csfs/FS/SERVER.untrusted/listening");
            try
            {
                return File.Exists(mark) && Directory.Exists("/proc/" + File.ReadAllText(mark).Trim());
            }
            catch (IOException)
            {
                return false;
            }
        }

        // Whether an app can be added to the home screen (not when its tile is on the bar) and whether the bar is full: the
        // answers the running FirstScreen writes under the runtime folder.
        [Fact]
        public void OutsideAppsQuestionsAreAnsweredByTheRunningFirstScreen()
        {
            bool made = !Directory.Exists(ServerModule.FILE_PATH);
            Directory.CreateDirectory(ServerModule.FILE_PATH);
            // The two processes' own message ports, apart from other programs' (kept: this process's port still polls it).
            string ports = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", ports);
            try
            {
                var run = Task.Run(() => FirstScreenRun.Run(DeviceState, HandOff, "wait 15000\n"));
                var clock = Stopwatch.StartNew();
                while (!ServerListens(ports) && clock.Elapsed < TimeSpan.FromSeconds(60) && !run.IsCompleted)
                    Thread.Sleep(200);
                Thread.Sleep(3000);
                var user = InfoProvider.GetInstance(InfoProvider.Type.User);

                bool guide = user.IsAvailableAddToHome("d/webapp@t1Guide0001.Guide");
                bool other = user.IsAvailableAddToHome("Wx8kT2mQ4r.WeatherNow");
                bool full = user.IsMaxLauncherItemCount();
                run.Wait();

                Assert.False(guide);
                Assert.True(other);
                Assert.False(full);
                Assert.Contains("e.Remote.AppId:", FirstScreenRun.Log);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", null);
                if (made)
                    Directory.Delete(ServerModule.FILE_PATH, true);
            }
        }

        // A message that carries no type is passed over: the running FirstScreen's main loop meets no exception and
        // the next question is still answered.
        [Fact]
        public void AMessageWithoutATypeIsPassedOver()
        {
            bool made = !Directory.Exists(ServerModule.FILE_PATH);
            Directory.CreateDirectory(ServerModule.FILE_PATH);
            string ports = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", ports);
            try
            {
                var run = Task.Run(() => FirstScreenRun.Run(DeviceState, HandOff, "wait 15000\n"));
                var clock = Stopwatch.StartNew();
                while (!ServerListens(ports) && clock.Elapsed < TimeSpan.FromSeconds(60) && !run.IsCompleted)
                    Thread.Sleep(200);
                Thread.Sleep(3000);
                var user = InfoProvider.GetInstance(InfoProvider.Type.User);

                var untyped = new Tizen.Applications.Bundle();
                untyped.AddItem("fileName", "untyped");
                untyped.AddItem("sender", "test");
                new ClientModule().SendToServer(untyped);
                bool other = user.IsAvailableAddToHome("Wx8kT2mQ4r.WeatherNow");
                run.Wait();

                Assert.True(other);
                Assert.Contains("untyped, Sender:test, type:", FirstScreenRun.Log);
                Assert.DoesNotContain("unhandled exception on the main loop", FirstScreenRun.Log);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", null);
                if (made)
                    Directory.Delete(ServerModule.FILE_PATH, true);
            }
        }
    }
}
