using System.IO;
using Xunit;

namespace Tests
{
    public class SAFStartTests
    {
        const string SafApp = "tests/SafApp/bin/Debug/net10.0/SafApp.dll";

        [Fact]
        public void SafAppGetsSealReadyThenReadsVconfLaunchesAndSeesAKeyChange()
        {
            string output = StandInRun.Run(SafApp,
                "wait 1000\n" +
                "appcontrol http://tizen.org/appcontrol/operation/default vconf=db/volt/make_your_smarthub launch=com.quavilor.tv.store watch=db/test/saf\n" +
                "vconf db/test/saf 7\nwait 300\nexit\n");

            Assert.Contains("seal ready True", output);
            Assert.Contains("vconf db/volt/make_your_smarthub = done", output);
            Assert.Contains("launch com.quavilor.tv.store True", output);
            Assert.Contains("I/Seal: launch Aul.launchApp {\"appId\":\"com.quavilor.tv.store\"", StandInRun.LastError);
            Assert.Contains("changed db/test/saf = 7", output);
        }

        [Fact]
        public void MessageToAnotherProgramsPortReachesItWhenItRuns()
        {
            string ports = Path.Combine(Path.GetTempPath(), "tv-standin-ports");
            string sender = DeviceAs("test.saf.sender"), receiver = DeviceAs("test.saf.receiver");
            try
            {
                StandInRun.Run(SafApp, "appcontrol http://tizen.org/appcontrol/operation/default to=test.saf.receiver text=hello\nexit\n", sender);
                string output = StandInRun.Run(SafApp, "wait 500\nexit\n", receiver);

                Assert.Contains("message from test.saf.sender/SAF/TEST: text=hello", output);
            }
            finally
            {
                File.Delete(sender);
                File.Delete(receiver);
                foreach (string app in new[] { "test.saf.sender", "test.saf.receiver" })
                    if (Directory.Exists(Path.Combine(ports, app)))
                        Directory.Delete(Path.Combine(ports, app), true);
            }
        }

        // The default device state with the running app named self.
        static string DeviceAs(string self)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")).Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"" + self + "\""));
            return path;
        }
    }
}
