using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Xunit;

namespace Tests
{
    /// <summary>Runs FirstScreen from its bin/ with a device state and a one-app hand-off; puts back what the run wrote.</summary>
    static class SystemTileRun
    {
        const string Program = "021_TizenTvAppFirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        // Where a run writes outside the repository: the hand-off folder, the exception logs, the image downloads.
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        // The start request, then the bar's left end (the setting tile); the notification, source and search tiles follow it.
        public const string Start = "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer\nwait 3000\n" +
            "key Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 300\n";

        public static string DeviceState(string apps, string sources) => @"{
            ""apps"": [ { ""id"": ""t1Guide0001.Guide"", ""package"": ""t1Guide0001"", ""label"": ""Guide"" },
                      { ""id"": ""com.quavilor.tv.notification-app"", ""package"": ""com.quavilor.tv.notification-app"" }" + apps + @" ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },
            ""sources"": [" + sources + @"],
            ""webApps"": { ""t1Guide0001.Guide"": { ""tizen_app_id"": ""t1Guide0001.Guide"", ""app_title"": ""Guide"", ""package_name"": ""t1Guide0001"" } } }";

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        static string Missing(string path)
        {
            string missing = null;
            for (var dir = new DirectoryInfo(path); dir != null && !dir.Exists; dir = dir.Parent)
                missing = dir.FullName;
            return missing;
        }

        /// <summary>Runs the commands; returns standard output (StandInRun.LastError holds the log).</summary>
        public static string Run(string deviceState, string commands)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            string device = Path.GetTempFileName();
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string[] missing = Written.Select(Missing).ToArray();
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                File.WriteAllText(device, deviceState);
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.WriteAllText(HandOff, @"[{""appId"":""t1Guide0001.Guide"",""appType"":""web"",""launcherApp"":""true"",""title"":""Guide"",""focusedIcon"":""/tmp/g.png"",""normalIcon"":""/tmp/g.png""}]");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                return StandInRun.Run(Program, commands, device);
            }
            finally
            {
                File.Delete(device);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                foreach (string entry in Written.SelectMany(Entries).Where(e => !before.Contains(e)).OrderByDescending(e => e.Length).ToList())
                {
                    if (File.Exists(entry))
                        File.Delete(entry);
                    else if (Directory.Exists(entry))
                        Directory.Delete(entry, true);
                }
                foreach (string dir in missing.Where(d => d != null && Directory.Exists(d)))
                    Directory.Delete(dir, true);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
            }
        }
    }

    [Collection("FirstScreen components")]
    public class CompSourceTests
    {
        static string Source(int type, string name, bool connected, string key = "") =>
            $@"{{ ""sourceType"": {type}, ""editName"": """", ""detectedName"": ""{name}"", ""iconPath"": """", ""uniqueKey"": ""{key}"", ""connectionState"": {(connected ? "true" : "false")}, ""powerState"": 1, ""mbrActivityIndex"": -2 }}";

        // The source tile's row lists the connected sources of the source service; choosing a network source switches
        // to it through the service, by its unique key.
        [Fact]
        public void SourceRowListsConnectedSourcesAndChoosingOneSwitchesTheTvToIt()
        {
            string sources = string.Join(",", Source(0, "", true), Source(13, "Game Console", true), Source(14, "Old Player", false),
                Source(56, "Media Server", true, "uuid:media-1"));
            string output = SystemTileRun.Run(SystemTileRun.DeviceState("", sources),
                SystemTileRun.Start + "key Right\nkey Right\nwait 300\nkey Up\nwait 300\ndump\nkey Right\nkey Right\nwait 300\nkey Return\nwait 500\nexit\n");

            Assert.Contains("ImplNUI.AddItem entity=s/source to parent=s/system.layer", StandInRun.LastError);
            Assert.DoesNotContain("Can not alloc id : s/source", StandInRun.LastError);
            foreach (string title in new[] { "TV", "Game Console", "Media Server" })
                Assert.Contains($"FSTextLabel text=\"{title}\"", output);
            Assert.DoesNotContain("Old Player", output);
            Assert.Contains("I/SourceService: connect source=56 unique_key=uuid:media-1", StandInRun.LastError);
        }

        // A network source is switched to by its unique key, so one without is refused; a type no strategy takes is too.
        [Theory]
        [InlineData(ESourceType.DLNA, "Invalid Request")]
        [InlineData(ESourceType.PLAYBACK, "Invalid Source Type")]
        public void SourceChangeRefusesANetworkSourceWithoutKeyAndAnUnknownType(ESourceType type, string message)
        {
            var e = Assert.Throws<Exception>(() => SourceChangeContext.ChangeSource(new SourceInfo { SourceType = type }));
            Assert.Equal(message, e.Message);
        }
    }
}
