using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Xunit;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tests
{
    // CoBA's source plug-in (020's CoBA half) with its resources (059's CoBA half) and texts (027).
    public class CoBASourceTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        static readonly object started = Start();

        static object Start()
        {
            Assert.NotNull(Tizen.Applications.PackageManager.GetPackage("com.quavilor.tv.coba"));
            FSEventManager.Initialize(); // first, as the start does: the logger's watchdog thread posts to it
            FSLogger.Initialize("com.quavilor.tv.coba", "CoBA");
            return new object();
        }

        public CoBASourceTests()
        {
            Assert.NotNull(started);
        }

        // The sources of the test's device: the TV, a Blu-ray player on HDMI 2, a game console on HDMI 3 that is not
        // connected and a media server.
        static string Device()
        {
            string program = Path.Combine(StandInRun.RepoRoot, Program);
            JObject state = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(program), "device.json")));
            state["sources"] = JArray.Parse(@"[
                { ""sourceType"": 0, ""editName"": """", ""iconPath"": """", ""detectedName"": """", ""uniqueKey"": """", ""connectionState"": true, ""powerState"": 1, ""mbrActivityIndex"": -2 },
                { ""sourceType"": 14, ""editName"": """", ""iconPath"": """", ""detectedName"": ""Blu-ray"", ""uniqueKey"": """", ""connectionState"": true, ""powerState"": 1, ""mbrActivityIndex"": -2 },
                { ""sourceType"": 15, ""editName"": """", ""iconPath"": """", ""detectedName"": ""Old Player"", ""uniqueKey"": """", ""connectionState"": false, ""powerState"": 0, ""mbrActivityIndex"": -2 },
                { ""sourceType"": 56, ""editName"": """", ""iconPath"": """", ""detectedName"": ""Media Server"", ""uniqueKey"": ""uuid:media-1"", ""connectionState"": true, ""powerState"": 1, ""mbrActivityIndex"": -2 } ]");
            state["sourceDeviceTypes"] = new JObject { ["15"] = 7 };
            string device = Path.Combine(Path.GetTempPath(), "coba-source-test-device.json");
            File.WriteAllText(device, state.ToString());
            return device;
        }

        // Runs CoBA from a first start (no saved launcher) with the smart hub key, then the commands.
        static string RunCoBA(string commands, string device = null) => RunCoBA(device, () => commands);

        // As above, the commands in parts (a part may first wait for the log, StandInRun.AfterLog).
        static string RunCoBA(string device, params Func<string>[] parts)
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                if (hadData)
                    Directory.Delete(AppData, true);
                return StandInRun.Run(Program, parts.Prepend(() => "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default "
                    + "entry_point=smarthub_key\nwait 3000\n").Append(() => "exit\n").ToArray(), device, new string[0]);
            }
            finally
            {
                if (device != null)
                    File.Delete(device);
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }

        // The system group is one item of the launcher: the notification, setting, source, search and apps tiles.
        [Fact]
        public void SystemGroupHoldsTheSystemTilesInOneItem()
        {
            string dump = RunCoBA("dump\n");
            Assert.Matches("CompositeTileView[^\n]*\n(?:[^\n]*\n)*?[^\n]*SystemItemView name=\"s/notification\"(?:[^\n]*\n)*?[^\n]*SystemItemView name=\"s/setting\""
                + "(?:[^\n]*\n)*?[^\n]*SystemItemView name=\"s/source\"(?:[^\n]*\n)*?[^\n]*SystemItemView name=\"s/search\"(?:[^\n]*\n)*?[^\n]*SystemItemView name=\"s/apps\"", dump);
        }

        // CoBA's start loads the plug-in with its resources from its package; the row holds the connected sources of the
        // source service. The remote's source key (the back end's source-key event) reaches the row's key handler: with no
        // current source the first press focuses the TV tile, the next the following tile of the row (its title shown
        // focused in the dump), and two seconds after the last press the TV switches to the focused source.
        [Fact]
        public void SourceKeyMovesTheFocusTileToTileAndSwitchesToTheFocusedSource()
        {
            string output = RunCoBA("key XF86Display\nwait 300\ndump\nkey XF86Display\nwait 300\ndump\nwait 2500\n", Device());
            string log = StandInRun.LastError;
            Assert.Contains("com.quavilor.tv.coba.source/shared/res/", log);
            Assert.Matches("Loaded Dll Components[^\n]*\n[^\n]*s/source, s/source.layer, s/source.layer.tv, s/source.layer.hdmi", log);
            Assert.Contains("InvokeBPIEvent:KeySource", log);
            Assert.DoesNotContain("s/source.layer.hdmi@HDMI3", log);
            Assert.Matches("(?s)SetFocus to s/source.layer.tv@TV\n.*SetFocus to s/source.layer.hdmi@HDMI2\n.*Time to Source Change : \\[s/source.layer.hdmi@HDMI2\\]", log);
            Assert.Matches("launch app=org.tizen.tv-viewer [^\n]*sourceName=Blu-ray", log);
            string[] dumps = output.Split("Layer name=\"RootLayer\"");
            Assert.Equal(3, dumps.Length);
            Assert.Matches(Focused("TV"), dumps[1]);
            Assert.DoesNotMatch(Focused("Blu-ray"), dumps[1]);
            Assert.Matches(Focused("Blu-ray"), dumps[2]);
            Assert.DoesNotMatch(Focused("TV"), dumps[2]);
        }

        // The game console plugged into HDMI 3 while CoBA runs (its cable, between the universal remote's hotplug states
        // Detecting and DetectSucceed): the source list's change reaches the hotplug path, which adds its tile to the launcher
        // (placed once the new tile's move mode times out). Unplugged while the source row shows, no tile of it stays and
        // the others close up to the row's first places; plugged back, it is in the row once. The Blu-ray player unplugged
        // two tiles before the focused media server leaves the focus on it: the screen reader names it and Return switches
        // to it.
        [Fact]
        public void HotpluggedSourceJoinsTheLauncherLeavesTheRowWhenUnpluggedAndComesBackOnce()
        {
            const string Status = "vconf memory/mbr/hotplug_auto_detection_status ";
            string[] dumps = RunCoBA(Device(), () => Status + "1\n" + Status + "2\n",
                () => StandInRun.AfterLog("HandleVconf - InitialState", "vconf memory/sysman/hdmi3 1\n"),
                () => StandInRun.AfterLog("HandleSourceList - DetectingState", Status + "3\n"),
                () => StandInRun.AfterLog("FinishMoving item=s/source.layer.hdmi@HDMI3", "key XF86Display\n"),
                () => StandInRun.AfterLog("SetFocus to s/source.layer.tv@TV", "wait 300\ndump\nvconf memory/sysman/hdmi3 0\n"),
                () => StandInRun.AfterLog("HDMI3 from parent = s/source.layer\n", "wait 500\ndump\nvconf memory/sysman/hdmi3 1\n"),
                () => StandInRun.WaitForLog("HDMI3 cable disconnected", "entity=s/source.layer.hdmi@HDMI3 to parent=s/source.layer") ? "wait 500\ndump\n"
                    + "vconf db/setting/accessibility/tts true\nkey Right\nkey Right\nkey Right\nwait 300\nvconf memory/sysman/hdmi2 0\n" : "",
                () => StandInRun.AfterLog("Removing s/source.layer.hdmi@HDMI2", "wait 500\nkey Return\n"),
                () => StandInRun.WaitForLog("Removing s/source.layer.hdmi@HDMI2", "ChangeSource - DONE") ? "" : "")
                .Split("Layer name=\"RootLayer\"");
            Assert.Contains("Hotplug - Movable Mode : HDMI3", StandInRun.LastError);
            Assert.Contains("IconTitleLauncherView name=\"s/source.layer.hdmi@HDMI3\"", dumps[1]);
            Assert.DoesNotContain("Old Player", dumps[2]);
            Assert.Equal(RowTiles(dumps[1]).Select(t => t.X).Take(4), RowTiles(dumps[2]).Select(t => t.X));
            Assert.Single(RowTiles(dumps[3]), t => t.Title == "Old Player");
            Assert.Matches("Removing s/source.layer.hdmi@HDMI2\n(?:(?!I/TTS)[^\n]*\n)*I/TTS: [^\n]*Media Server", StandInRun.LastError);
            Assert.Contains("I/SourceService: connect source=56 unique_key=uuid:media-1", StandInRun.LastError);
        }

        // The source row's tiles in a dump from left to right: their places and titles.
        static (int X, string Title)[] RowTiles(string dump) =>
            Regex.Matches(dump, "SourceIconView pos=(\\d+),[^\n]*\n(?:[^\n]*\n)*? *TextLabel text=\"([^\"]*)\"")
                .Select(m => (int.Parse(m.Groups[1].Value), m.Groups[2].Value)).OrderBy(t => t.Item1).ToArray();

        // A source tile's title when focused: its unfocused text hidden, its focused text shown.
        static string Focused(string title) =>
            $"TextLabel text=\"{title}\" [^\\n]*visible=false\\n *TextLabel text=\"{title}\" [^\\n]*visible=true";

        // The Blu-ray player's HDMI 2 has a receiver (device.json's "hdmiCec" "hdmi2": 1): Up on its tile, which the source
        // key focuses, opens a menu that offers Anynet+.
        [Fact]
        public void SourceWithAReceiverOffersAnynetInItsMenu()
        {
            string device = Device();
            JObject state = JObject.Parse(File.ReadAllText(device));
            state["hdmiCec"] = new JObject { ["hdmi2"] = 1 };
            File.WriteAllText(device, state.ToString());
            string output = RunCoBA("key XF86Display\nwait 300\nkey XF86Display\nwait 300\nkey Up\ndump\n", device);
            Assert.Matches("AcceleratorMenu (?:[^\n]*\n)*? *TextLabel text=\"Anynet\\+ \\(HDMI-CEC\\)\"", output);
        }

        // device.livetv.json's RVU source and a second one are tiles of the row (the key's third and fourth stops, once the
        // cable box's tile, which the first start adds, is put down); the second's menu's Add to Home puts the live TV tile
        // on the launcher, one Return puts it down (the add logged for the second), and the tile's row's Home sends the
        // Menu key through the RVU client.
        [Fact]
        public void RvuTileFromTheSourceRowSendsItsKey()
        {
            string device = Path.Combine(Path.GetTempPath(), "coba-rvu-test-device.json");
            JObject state = JObject.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.livetv.json")));
            ((JArray)state["sources"]).Add(JObject.Parse(@"{ ""sourceType"": 57, ""editName"": """", ""detectedName"": ""Loft Player"", ""iconPath"": """",
                ""uniqueKey"": ""rvu-server-2"", ""connectionState"": true, ""powerState"": 1, ""mbrActivityIndex"": -2 }"));
            File.WriteAllText(device, state.ToString());
            string dump = RunCoBA(device, () => StandInRun.AfterLog("MoveModeUpdated Move", "key Return\n"),
                () => StandInRun.AfterLog("FinishMoving item=s/livetv@HDMI1/0", "key XF86Display\nwait 300\nkey XF86Display\nwait 300\n"
                    + "key XF86Display\nwait 300\nkey XF86Display\nwait 300\ndump\nkey Up\nwait 500\nkey Return\n"),
                () => StandInRun.AfterLog("AddToHome requested - ID:s/livetv@RVU", "wait 500\nkey Return\n"),
                () => StandInRun.AfterLog("FinishMoving item=s/livetv@RVU", "wait 500\nkey Up\nwait 800\nkey Return\n"),
                () => StandInRun.AfterLog("launch app=org.tizen.RVUCApp"));
            Assert.Matches(Focused("Loft Player"), dump);
            Assert.Contains("Original Component ID: s/source.layer.rvu@RVU/rvu-server-2", StandInRun.LastError);
            Assert.Matches("launch app=org.tizen.RVUCApp [^\n]*shef_type=key shef_value=Menu", StandInRun.LastError);
        }

        // The key walks only the sources of the row: past the last it comes back to the first, never to the connection
        // guide that closes the row.
        [Fact]
        public void SourceKeyWrapsToTheFirstSourceAndSkipsTheConnectionGuide()
        {
            RunCoBA("key XF86Display\nwait 300\nkey XF86Display\nwait 300\nkey XF86Display\nwait 300\nkey XF86Display\nwait 300\n", Device());
            string log = StandInRun.LastError;
            Assert.Matches("(?s)SetFocus to s/source.layer.tv@TV\n.*SetFocus to s/source.layer.hdmi@HDMI2\n.*SetFocus to s/source.layer.dlna@DLNA/uuid:media-1\n"
                + ".*SetFocus to s/source.layer.tv@TV\n", log);
            Assert.DoesNotContain("SetFocus to s/source.layer.connectionguide", log);
        }

        // The TV on the Blu-ray player (HDMI 2), then showing an app (app-source, no source ID): the source key starts from
        // the last input shown, the Blu-ray player.
        [Fact]
        public void SourceKeyInAnAppStartsFromTheLastInputShown()
        {
            string device = Device();
            File.WriteAllText(device, File.ReadAllText(device).Replace("\"currentSource\": 0", "\"currentSource\": 14"));
            RunCoBA("vconf memory/eden/source/current_source app-source\nwait 500\nkey XF86Display\nwait 300\n", device);
            Assert.Contains("SetFocus to s/source.layer.hdmi@HDMI2\n", StandInRun.LastError);
        }

        // A source tile of the row: an HDMI input with a device name is a titled tile on the launcher backgrounds; without
        // one it is the port's icon alone; the other titled sources keep their own title and the generic icons.
        [Fact]
        public void LauncherTileIsTitledOnBackgroundsOrIconOnly()
        {
            JObject named = JObject.Parse(SourceLauncher(new SourceCommonData { source = "HDMI1", title = "Game Console" }));
            Assert.Equal("IconTitleLauncher", (string)named["type"]);
            Assert.Equal("Game Console", (string)named["title"]);
            Assert.Null((string)named["focused_icon"]);
            Assert.EndsWith("source_launcherBG_f.png", (string)named["focused_bg_icon"]);

            JObject unnamed = JObject.Parse(SourceLauncher(new SourceCommonData { source = "HDMI2" }));
            Assert.Equal("SourceLauncherIcon", (string)unnamed["type"]);
            Assert.EndsWith("eden_launcher_tile_hdmi2_f.png", (string)unnamed["focused_icon"]);
            Assert.Null((string)unnamed["focused_bg_icon"]);

            JObject dlna = JObject.Parse(SourceLauncher(new SourceCommonData { source = "DLNA", title = "Media Server" }));
            Assert.Equal("Media Server", (string)dlna["title"]);
            Assert.EndsWith("eden_lt_icon_hdmi_f.png", (string)dlna["focused_icon"]);
        }

        // The title an HDMI tile says (its raw title, the text id) is "unknown" while the universal remote can name the
        // device, the port's name without it (the non-MBR key); the caller's name wins.
        [Theory]
        [InlineData("HDMI2", null, "SID_UNKNOWN")]
        [InlineData("HDMI2_NON_MBR_", null, "TV_SID_SOURCE_HDMI_2")]
        [InlineData("HDMI2_NON_MBR_", "Game Console", "Game Console")]
        [InlineData("TV", "Ignored", null)]
        public void RawTitleOfAnHdmiTileFollowsTheMbrFlag(string source, string title, string raw)
        {
            Assert.Equal(raw, SourceRawTitle(new SourceCommonData { source = source, title = title }));
        }

        // The source key moves from a source's ID to its tile's class: every port of a kind has one class; a source
        // without a tile kind has none.
        [Theory]
        [InlineData(SourceType.TV, "s/source.layer.tv")]
        [InlineData(SourceType.HDMI3, "s/source.layer.hdmi")]
        [InlineData(SourceType.COMP2, "s/source.layer.comp")]
        [InlineData(SourceType.DLNA, "s/source.layer.dlna")]
        public void SourceTypeGivesItsTileClass(SourceType type, string classId)
        {
            Assert.Equal(classId, SourceIDConverter.SourceClassID(type));
        }

        [Fact]
        public void SourceWithoutTileKindHasNoClass()
        {
            Assert.Throws<System.Exception>(() => SourceIDConverter.SourceClassID(SourceType.PLAYBACK));
        }
    }
}
