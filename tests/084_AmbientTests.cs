using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class AmbientTests
    {
        const string ContentApp = "tests/AmbientContentApp/bin/Debug/net10.0/AmbientContentApp.dll";
        const string AmbientHost = "stubs/AmbientHost/bin/Debug/net10.0/AmbientHost.dll";
        const string Content = "test.ambient.content";
        const string Launch = "http://tizen.org/appcontrol/operation/default";

        [Fact]
        public void HostedContentAppTellsTheAmbientAppItLaunchedRenderedAndNeedsADownload()
        {
            string log = RunThenHost(Launch, "BackgroundImage=/opt/usr/ambient/bg.jpg", "MusicFeasibility=false");

            Assert.Contains(Content + ": Status=AppLaunched", log);
            Assert.Contains(Content + ": Event=FirstRenderingFinish", log);
            Assert.Contains(Content + ": Event=NeedToDownload", log);
            Assert.True(log.IndexOf("Status=AppLaunched") < log.IndexOf("Event=FirstRenderingFinish"));
        }

        // A launch naming a track plays it (PlayAudio, the music helper's player) and tells the ambient app so.
        [Fact]
        public void LaunchNamingATrackPlaysItAndTellsTheAmbientApp()
        {
            string log = RunThenHost(Launch, "BackgroundImage=/opt/usr/ambient/bg.jpg", "MusicFeasibility=true", "BackgroundMusic=media/USBDriveA1/Music/tune.mp3");

            Assert.Contains(Content + ": Event=MusicPlay", log);
        }

        [Fact]
        public void StandAloneContentAppSendsNothing()
        {
            string log = RunThenHost(Launch, "BackgroundImage=/opt/usr/ambient/bg.jpg", "StandAlone=true");

            Assert.DoesNotContain(Content + ":", log);
        }

        // A stand-alone app launched again reads each key once.
        [Fact]
        public void StandAloneContentAppLaunchedTwiceReadsAKeyOnce()
        {
            StandInRun.Run(ContentApp, "appcontrol " + Launch + " BackgroundImage=/opt/usr/ambient/bg.jpg StandAlone=true\nkey Return\nexit\n",
                null, Launch, "BackgroundImage=/opt/usr/ambient/bg.jpg", "StandAlone=true");

            Assert.Single(Regex.Matches(StandInRun.LastError, "Key Name : Return"));
        }

        // Runs the content app with the launch request (a second for a track's player to start), then the ambient host
        // stand-in, which logs what reached its port; returns the host's log. The ports the runs made are removed.
        static string RunThenHost(params string[] launch)
        {
            string ports = Path.Combine(Path.GetTempPath(), "tv-standin-ports"), device = Path.GetTempFileName();
            string state = File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"));
            try
            {
                File.WriteAllText(device, state.Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"" + Content + "\""));
                Assert.Contains("font E_WHITE_FONT", StandInRun.Run(ContentApp, "wait 1000\nexit\n", device, launch));
                File.WriteAllText(device, state.Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"org.tizen.ambientapp\""));
                StandInRun.Run(AmbientHost, "wait 500\nexit\n", device);
                return StandInRun.LastError;
            }
            finally
            {
                File.Delete(device);
                foreach (string app in new[] { Content, "org.tizen.ambientapp" })
                    if (Directory.Exists(Path.Combine(ports, app)))
                        Directory.Delete(Path.Combine(ports, app), true);
            }
        }
    }
}
