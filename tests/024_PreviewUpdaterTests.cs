using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    public class PreviewUpdaterTests
    {
        const string PreviewUpdater = "PreviewUpdater/bin/Debug/net10.0/PreviewUpdater.dll";
        const string Marker = "/home/owner/share/preview-updater", Blacklist = "/tmp/preview-updater-blacklist.json";
        const string Sample = "org.example.previewsample";
        // The launcher list as CoBA writes it: the sample app, an app without the preview updater's metadata, a tile.
        const string Launcher = "vconf db/eden/launcher/list {\"app_layer\":{\"list\":[" +
            "{\"id\":\"PvS4mpl3Ab\",\"component_id\":\"d/webapp@PvS4mpl3Ab\"}," +
            "{\"id\":\"org.tizen.browser\",\"component_id\":\"d/webapp@org.tizen.browser\"}," +
            "{\"id\":\"s/source\",\"component_id\":\"s/source\"}]}}\n";

        static string Kill => Path.Combine(StandInRun.RepoRoot, "tests/PreviewSample/bin", Sample, "shared/res/kill");

        [Fact]
        public void LauncherAppsPluginIsLoadedAndUpdatedEachIntervalAndAnAppWithoutTheMetadataIsSkipped()
        {
            string log = Run(Launcher + "wait 2500\nexit\n");

            Assert.Contains("I/UpdatePreview: UpdatePreview.cs: Load(15) > Load", log);
            Assert.Contains("> Update 2", log);
            Assert.Contains("org.tizen.browser Invalid UpdatePreview data", log);
            Assert.DoesNotContain("Loading dll : " + StandInRun.RepoRoot + "/tests/PreviewSample/bin/org.tizen.browser", log);
            Assert.False(File.Exists(Blacklist) && File.ReadAllText(Blacklist).Contains(Sample));
        }

        [Fact]
        public void PluginThatKillsTheProcessIsBlacklistedAndSkippedAtTheNextStart()
        {
            File.WriteAllText(Kill, "");
            try
            {
                Assert.Contains("> Update 1", Run(Launcher + "wait 2500\nexit\n"));
            }
            finally
            {
                File.Delete(Kill);
            }
            Assert.Contains(Sample, File.ReadAllText(Blacklist));

            string log = Run(Launcher + "wait 1500\nexit\n", keepBlacklist: true);

            Assert.Contains("CheckBlacklist : " + Sample + " in blacklist", log);
            Assert.DoesNotContain("I/UpdatePreview:", log);
        }

        // The sample app loaded by force (its metadata says so) stays loaded and updated when it leaves the launcher list.
        [Fact]
        public void ForceLoadedAppKeepsUpdatingAfterLeavingTheLauncherList()
        {
            var device = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
            foreach (var app in device["apps"].AsArray())
                if ((string)app["id"] == Sample)
                    app["metadata"]["http://developer.quavilor.com/tizen/metadata/preview-updater-force"] = "true";
            string file = Path.GetTempFileName();
            File.WriteAllText(file, device.ToJsonString());
            try
            {
                string log = Run(Launcher + "wait 300\nvconf db/eden/launcher/list {\"app_layer\":{\"list\":[]}}\nwait 2500\nexit\n", deviceJson: file);

                Assert.Contains("I/UpdatePreview: UpdatePreview.cs: Load(15) > Load", log);
                Assert.Contains("> Update 2", log);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // Runs the preview updater with its marker (the device's DDR size is not checked then); returns its log. The
        // marker, the blacklist (unless kept for the next start) and the start flag are removed.
        static string Run(string commands, bool keepBlacklist = false, string deviceJson = null)
        {
            bool hadMarker = File.Exists(Marker);
            if (!hadMarker)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Marker));
                File.WriteAllText(Marker, "");
            }
            if (!keepBlacklist)
                File.Delete(Blacklist);
            try
            {
                StandInRun.Run(PreviewUpdater, commands, deviceJson);
                return StandInRun.LastError;
            }
            finally
            {
                if (!hadMarker)
                    File.Delete(Marker);
                if (keepBlacklist)
                    File.Delete(Blacklist);
                File.Delete("/tmp/preview-updater-normal");
            }
        }
    }
}
