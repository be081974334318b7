using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Tizen.Tv.App.FirstScreen;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;
using static Tizen.Tv.App.FirstScreen.CsfsShowController;

namespace Tests
{
    // Shares the components' collection: those tests use the same hand-off file and back end.
    [Collection("FirstScreen components")]
    public class FirstScreenStartTests
    {
        const string Program = "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";

        const string DeviceState = @"{
            ""apps"": [ { ""id"": ""t1Guide0001.Guide"", ""package"": ""t1Guide0001"", ""label"": ""Guide"" },
                      { ""id"": ""com.quavilor.tv.notification-app"", ""package"": ""com.quavilor.tv.notification-app"" },
                      { ""id"": ""com.quavilor.tv.store"", ""package"": ""com.quavilor.tv.store"" } ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"",
                       ""memory/eden/source/current_source"": ""{\""source_type\"":\""tv-service\"",\""source\"":\""TV\""}"" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },
            ""webApps"": { ""t1Guide0001.Guide"": { ""tizen_app_id"": ""t1Guide0001.Guide"", ""app_title"": ""Guide"", ""package_name"": ""t1Guide0001"" } } }";

        // The icons are a real image (16x12 px).
        static readonly string Icon = Path.Combine(StandInRun.RepoRoot, "stubs/media/USBDriveA1/sunset.png");

        static string Entry(string appId, string title) =>
            $@"{{""appId"":""{appId}"",""appType"":""web"",""launcherApp"":""true"",""title"":""{title}"",""focusedIcon"":""{Icon}"",""normalIcon"":""{Icon}""}}";

        // Where a run writes outside the repository: the hand-off folder, the exception logs, the image downloads.
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        // The top folder of path that does not exist yet, or null.
        static string Missing(string path)
        {
            string missing = null;
            for (var dir = new DirectoryInfo(path); dir != null && !dir.Exists; dir = dir.Parent)
                missing = dir.FullName;
            return missing;
        }

        // The tile whose focused shadow shows: the named view above a shown "dropshadow_launcher_focused" image
        // with no hidden view between them, outside a closed composite tile (the system group, 40 wide).
        static string FocusedTile(string dump)
        {
            int closed = -1;
            string[] lines = dump.Split('\n').Where(l =>
            {
                int depth = l.Length - l.TrimStart().Length;
                if (closed >= 0 && depth > closed)
                    return false;
                closed = l.Contains("CompositeTileView") && l.Contains("size=40x94") ? depth : -1;
                return true;
            }).ToArray();
            for (int i = 0; i < lines.Length; i++)
            {
                int indent = lines[i].Length - lines[i].TrimStart().Length;
                for (int j = i; j >= 0 && lines[i].Contains("dropshadow_launcher_focused"); j--)
                {
                    int depth = lines[j].Length - lines[j].TrimStart().Length;
                    if (j < i && depth >= indent)
                        continue;
                    indent = depth;
                    if (!lines[j].Contains("visible=true"))
                        break;
                    var name = Regex.Match(lines[j], "name=\"([ds]/[^\"]+)\"");
                    if (name.Success)
                        return name.Groups[1].Value;
                }
            }
            return null;
        }

        [Fact]
        public void SmartHubKeyShowsTheBarWithAWebAppTileForEachAppOfTheHandOff()
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            string device = Path.GetTempFileName();
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string[] missing = Written.Select(Missing).ToArray();
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                File.WriteAllText(device, DeviceState);
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.WriteAllText(HandOff, "[" + Entry("t1Guide0001.Guide", "Guide") + "," + Entry("t2News0002.News", "News") + "]");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);

                string output = StandInRun.Run(Program,
                    "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer\nwait 1000\ndump\n" +
                    "key Right\ndump\nkey Return\nwait 500\nkey Right\ndump\nkey Return\nwait 500\nexit\n", device);
                string[] dumps = output.Split("Layer name=\"RootLayer\"");

                Assert.Contains("FSLinearView name=\"LauncherView.List\" pos=0,0 size=1920x170 visible=true *", output);
                // A tile takes its icon's size scaled to the bar's height: 16x12 is 125x94.
                Assert.Matches("WebAppLauncherView name=\"d/webapp@t1Guide0001.Guide\" pos=\\S+ size=125x94", output);
                Assert.Contains("WebAppLauncherView name=\"d/webapp@t2News0002.News\"", output);
                foreach (string builtIn in new[] { "s/firstscreen to parent=null", "s/system.layer to parent=s/firstscreen", "s/app.layer to parent=s/firstscreen", "s/notification to parent=s/system.layer" })
                    Assert.Contains("ImplNUI.AddItem entity=" + builtIn, StandInRun.LastError);
                // The focus starts on the current source's tile (the antenna's live TV tile, the app row's first) and
                // moves right along the bar.
                Assert.Equal(new[] { "s/livetv@RF", "d/webapp@t1Guide0001.Guide", "d/webapp@t2News0002.News" }, dumps.Skip(1).Select(FocusedTile));
                // An installed web app is launched through the web-app service, one not installed opens its store page.
                Assert.Contains("I/WebAppService: launch app=t1Guide0001.Guide", StandInRun.LastError);
                Assert.Matches("I/AppManager: .*launch app=com.quavilor.tv.store .*widget_id=t2News0002.News", StandInRun.LastError);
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

        // With the default device state and the sample hand-off: the commands, then once the log holds the texts, a dump.
        static string RunUntil(string commands, params string[] logged) => FirstScreenRun.Run(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")),
            File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt")), commands, () => { StandInRun.WaitForLog(logged); return "wait 500\ndump\n"; });

        // The views under the focused (*) view of a dump.
        static string FocusedSubtree(string dump)
        {
            var lines = dump.Split('\n').SkipWhile(l => !l.EndsWith(" *")).ToArray();
            int indent = lines[0].Length - lines[0].TrimStart().Length;
            return string.Join("\n", lines.Skip(1).TakeWhile(l => l.Length - l.TrimStart().Length > indent));
        }

        // The next show follows the request's entry point: the source key focuses the source row on the current source
        // (the TV), the voice app's "settings" the setting row; the bar is brought back as the TV does, hidden
        // (pause), asked, shown (resume).
        [Theory]
        [InlineData("entry_point=source_key", "SetFocusOnCurrentSource !!!", "SourceIconView", "s/source.layer.tv@TV")]
        [InlineData("entry_point=settings --caller=org.tizen.voice-app", "SetFocusOnVoiceCommand !!!", "SettingIconView", "s/setting.layer.picturemode")]
        public void ShowFocusesTheTileTheEntryPointAsksFor(string request, string rule, string row, string focused)
        {
            string dump = RunUntil("wait 1500\npause\nappcontrol http://tizen.org/appcontrol/operation/default " + request + "\nresume\n", rule);

            Assert.Contains("ImplNUI.SetFocus ID=" + focused, FirstScreenRun.Log);
            Assert.Contains(row, FocusedSubtree(dump));
        }

        // A notification count (the vconf key the notification tile reads) shows as the badge's digits on the bar.
        [Fact]
        public void NotificationCountShowsTheBadge()
        {
            string dump = RunUntil("vconf db/notification/noti_count 12\n", "CheckDeadlock END  :NotifyKeyChanged: KEY:NotiCount,VALUE:12");

            Assert.Contains("FSLinearView name=\"LauncherView.List\" pos=0,0 size=1920x170 visible=true", dump);
            Assert.Contains("Resource/notification/badge/eden_launcher_noti_badge_1_n.png", dump);
            Assert.Contains("Resource/notification/badge/eden_launcher_noti_badge_2_n.png", dump);
        }

        // High contrast with the screen reader on: the bar shows with its _hc art and the platform's arrows (blank files
        // the preloaded library hands out), and the reader says the focused tile.
        [Fact]
        public void HighContrastShowsTheBarWithItsArtAndTheReaderSaysTheTile()
        {
            var state = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
            state["vconf"]["db/menu/system/accessibility/highcontrast"] = 1;
            state["vconf"]["db/setting/accessibility/tts"] = true;
            string dump = FirstScreenRun.Run(state.ToJsonString(), File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt")),
                "", () => { StandInRun.WaitForLog("I/TTS: "); return "dump\n"; });

            Assert.Contains("FSLinearView name=\"LauncherView.List\" pos=0,0 size=1920x170 visible=true", dump);
            Assert.Contains("dropshadow_launcher_focused_hc.png", dump);
            Assert.Contains("r_icon_arrow_b/r_icon_xs_arrow_d_b.png", dump);
            Assert.Matches("I/TTS: .* > Smart Hub, 2 items Live TV", FirstScreenRun.Log);
        }
    }

    // The show controller decides on each request whether the bar shows; the back end is the dummy one.
    [Collection("FirstScreen components")]
    public class CsfsShowControllerTests
    {
        const string AutoStart = "db/menu/smart_hub/ontvsetting/auto_start", Wizard = "db/boot/need_setup_wizard",
            Ambient = "db/ambientapp/status", State = "memory/volt/firstscreen_state";

        static AppControlEventArgs Request(params string[] pairs) =>
            new AppControlEventArgs { control = pairs.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };

        // Runs check with a new controller and the vconf keys set, putting back the keys and the back end after.
        static void With(Dictionary<string, int> vconf, Action<CsfsShowController> check)
        {
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previous = backEnd.GetValue(null);
            var saved = vconf.Keys.ToDictionary(k => k, k => { Tizen.TV.System.Vconf.GetInt(k, out int v); return v; });
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                foreach (var pair in vconf)
                    Tizen.TV.System.Vconf.SetInt(pair.Key, pair.Value);
                check((CsfsShowController)Activator.CreateInstance(typeof(CsfsShowController), true));
            }
            finally
            {
                foreach (var pair in saved)
                    Tizen.TV.System.Vconf.SetInt(pair.Key, pair.Value);
                backEnd.SetValue(null, previous);
            }
        }

        // The first request is a cold boot (as is "cold_booting"): auto start off or a pending setup wizard
        // hide it; later requests ignore both; ambient mode hides any.
        [Theory]
        [InlineData(true, "smarthub_key", 1, 0, 0, ShowStatus.Show)]
        [InlineData(true, "smarthub_key", 0, 0, 0, ShowStatus.Hide)]
        [InlineData(true, "smarthub_key", 1, 1, 0, ShowStatus.Hide)]
        [InlineData(false, "smarthub_key", 0, 1, 0, ShowStatus.Show)]
        [InlineData(false, "cold_booting", 0, 0, 0, ShowStatus.Hide)]
        [InlineData(false, "smarthub_key", 1, 0, 1, ShowStatus.Hide)]
        public void ColdBootRulesAndAmbientModeDecideTheShow(bool first, string entryPoint, int autoStart, int wizard, int ambient, ShowStatus expected)
        {
            With(new Dictionary<string, int> { [AutoStart] = autoStart, [Wizard] = wizard, [Ambient] = ambient }, controller =>
            {
                if (!first)
                    controller.OnAppControlReceived(Request("entry_point=smarthub_key"));
                Assert.Equal(expected, controller.CheckShowStatus(Request("entry_point=" + entryPoint)));
            });
        }

        // An icon update keeps the bar as the first screen state says, whatever else holds; otherwise a
        // registered check that says no hides it.
        [Fact]
        public void IconUpdateFollowsTheStateAndARegisteredCheckCanHide()
        {
            With(new Dictionary<string, int> { [AutoStart] = 0, [State] = 1 }, controller =>
            {
                Assert.Equal(ShowStatus.Show, controller.CheckShowStatus(Request("icon_updated=1")));
                Tizen.TV.System.Vconf.SetInt(State, 0);
                Assert.Equal(ShowStatus.Hide, controller.CheckShowStatus(Request("icon_updated=1")));

                controller.OnAppControlReceived(Request("entry_point=smarthub_key"));
                CheckShowHandler no = () => false;
                controller.RegisterCheckShowHandler(no);
                Assert.Equal(ShowStatus.Hide, controller.CheckShowStatus(Request("entry_point=smarthub_key")));
                controller.UnregisterCheckShowHandler(no);
                Assert.Equal(ShowStatus.Show, controller.CheckShowStatus(Request("entry_point=smarthub_key")));
            });
        }
    }
}
