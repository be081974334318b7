using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The tile menus on the bar's app tiles (001's LauncherMenuMove through the back end's LauncherMenu), and the bar
    // kept in the package's data folder across a restart. Shares the components' collection: the hand-off file is one.
    [Collection("FirstScreen components")]
    public class TileMenuTests
    {
        const string Program = "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        const string Start = "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 3000\n";
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        // The device: agreed terms, Guide installed; a first start takes the smart hub's hand-off ("done"), a restart
        // finds the app row set up (app_layer_init, which the first start set on the device).
        static string DeviceState(bool restart) => @"{
            ""apps"": [ { ""id"": ""t1Guide0001.Guide"", ""package"": ""t1Guide0001"", ""label"": ""Guide"" } ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, "
            + (restart ? @"""db/first_screen/app_layer_init"": 1" : @"""db/volt/make_your_smarthub"": ""done""") + @" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },
            ""webApps"": { ""t1Guide0001.Guide"": { ""tizen_app_id"": ""t1Guide0001.Guide"", ""app_title"": ""Guide"", ""package_name"": ""t1Guide0001"" } } }";

        // The icons are a real image (16x12 px): the tiles are 125x94.
        static readonly string Icon = Path.Combine(StandInRun.RepoRoot, "stubs/media/USBDriveA1/sunset.png");

        static string Entry(string appId, string title) =>
            $@"{{""appId"":""{appId}"",""appType"":""web"",""launcherApp"":""true"",""title"":""{title}"",""focusedIcon"":""{Icon}"",""normalIcon"":""{Icon}""}}";

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        // The commands are given once the log holds after, where given.
        static string Run(bool restart, string commands, out string dump, string after = null)
        {
            string device = Path.GetTempFileName();
            try
            {
                File.WriteAllText(device, DeviceState(restart));
                dump = StandInRun.Run(Program, new System.Func<string>[] { () => Start,
                    () => after == null ? commands + "exit\n" : StandInRun.AfterLog(after, commands + "exit\n") }, device, new string[0]);
                return StandInRun.LastError;
            }
            finally
            {
                File.Delete(device);
            }
        }

        // Runs a first start with the hand-off of Guide and News, then a restart on the data folder it left (after a
        // Smart Hub reset: the device's app row no longer set up, the smart hub's hand-off given again); returns the
        // first run's log and dump and the restart's dump (once News, in every restart, is added) and log.
        static (string first, string firstDump, string restartDump, string restartLog) FirstAndRestart(string commands, bool reset = false)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.WriteAllText(HandOff, "[" + Entry("t1Guide0001.Guide", "Guide") + "," + Entry("t2News0002.News", "News") + "]");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);

                string first = Run(false, commands, out string firstDump);
                string restarted = Run(!reset, "dump\n", out string dump, "AddItem entity=d/webapp@t2News0002.News");
                return (first, firstDump, dump, restarted);
            }
            finally
            {
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                foreach (string entry in Written.SelectMany(Entries).Where(e => !before.Contains(e)).OrderByDescending(e => e.Length).ToList())
                {
                    if (File.Exists(entry))
                        File.Delete(entry);
                    else if (Directory.Exists(entry))
                        Directory.Delete(entry, true);
                }
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
            }
        }

        // From the bar's left end, Guide is the sixth tile (four system tiles, live TV).
        static readonly string ToGuide = string.Concat(Enumerable.Repeat("key Left\n", 8)) + "wait 300\n"
            + string.Concat(Enumerable.Repeat("key Right\n", 5)) + "wait 300\n";

        // The moving tile, the passed tile and the arrows (the view that holds the 50 px wide arrow containers).
        static string[] Places(string dump) => new[] { "name=\"d/webapp@t1Guide0001.Guide\" pos=\\S+",
            "name=\"d/webapp@t2News0002.News\" pos=\\S+", "View pos=\\S+ size=\\S+ visible=true\n *View pos=0,0 size=50x94" }
            .Select(p => Regex.Match(dump, p).Value).ToArray();

        // Down on Guide opens its menu, Return on Move starts moving, Right and Return put it after News; the restart
        // shows News before Guide. While moving, Right and Left bring the row back as it was laid out when moving
        // started: the moving tile in the middle of its widened place, News after it, the arrows at its edges.
        [Fact]
        public void MovedTileKeepsItsPlaceAfterARestart()
        {
            var (moved, dump, _, restarted) = FirstAndRestart(ToGuide + "key Down\nwait 500\nkey Return\nwait 500\ndump\n"
                + "key Right\nwait 300\nkey Left\nwait 300\ndump\nkey Right\nwait 300\nkey Return\nwait 1500\n");

            string[] dumps = dump.Split("Layer name=\"RootLayer\"");
            Assert.DoesNotContain("", Places(dumps[1]));
            Assert.Equal(Places(dumps[1]), Places(dumps[2]));
            Assert.Contains("MoveComponent from:1, to:2, id:d/webapp@t1Guide0001.Guide", moved);
            int news = restarted.IndexOf("AddItem entity=d/webapp@t2News0002.News");
            int guide = restarted.IndexOf("AddItem entity=d/webapp@t1Guide0001.Guide");
            Assert.True(news >= 0 && guide > news, "News before Guide after the restart");
        }

        // On Guide, Down, Down on Remove, Return, then OK (left of the focused Cancel) in the confirm box: the tile goes,
        // and the restart has News alone.
        static readonly string RemoveGuide = ToGuide + "key Down\nwait 500\nkey Down\nwait 300\nkey Return\nwait 500\nkey Left\nkey Return\nwait 1000\n";

        [Fact]
        public void RemovedTileStaysGoneAfterARestart()
        {
            var (removed, _, dump, _) = FirstAndRestart(RemoveGuide);

            Assert.Contains("remove TILE : [WebApp | Guide]", removed);
            Assert.Contains("FSEdenModel.Remove d/webapp@t1Guide0001.Guide from parent = s/app.layer", removed);
            Assert.Contains("WebAppLauncherView name=\"d/webapp@t2News0002.News\"", dump);
            Assert.DoesNotContain("d/webapp@t1Guide0001.Guide", dump);
        }

        // An app whose metadata gives its menu as Remove alone gets only Remove: the app is found by its store id
        // although its application id is not its package's name.
        [Fact]
        public void AppMenuTakesTheAppsMenuMetadata()
        {
            string dump = FirstScreenRun.Run(DeviceState(false).Replace(@"""label"": ""Guide""",
                @"""label"": ""Guide"", ""metadata"": { ""http://developer.quavilor.com/tizen/metadata/menu"": ""remove"" }"),
                "[" + Entry("t1Guide0001.Guide", "Guide") + "]", "wait 1500\n" + ToGuide + "key Down\nwait 500\ndump\n");

            Assert.Contains("FSTextLabel text=\"Remove\"", dump);
            Assert.DoesNotContain("FSTextLabel text=\"Move\"", dump);
        }

        // After a Smart Hub reset the restart finds the app row not set up: it drops the stored web apps, says so to
        // the reset's listeners (018's search tile clears its history) and takes the smart hub's list again, so the
        // removed tile is back.
        [Fact]
        public void SmartHubResetRebuildsTheDefaultList()
        {
            var (removed, _, dump, restarted) = FirstAndRestart(RemoveGuide, reset: true);

            Assert.Contains("remove TILE : [WebApp | Guide]", removed);
            Assert.Contains("Delete all webapps.", restarted);
            Assert.Contains("CompSearch.cs: OnTriggerSmartHubReset", restarted);
            Assert.Contains("WebAppLauncherView name=\"d/webapp@t1Guide0001.Guide\"", dump);
            Assert.Contains("WebAppLauncherView name=\"d/webapp@t2News0002.News\"", dump);
        }
    }
}
