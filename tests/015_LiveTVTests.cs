using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Xunit;

namespace Tests
{
    // The live TV tile on the stand-in host; shares the components' collection (the hand-off file, the back end).
    [Collection("FirstScreen components")]
    public class LiveTVStartTests
    {
        const string Program = "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        const string TvsReady = "/run/tvs_ready";
        // The start focus depends on the loading passes: the runs go to the bar's left end (the notification tile), then
        // past the setting, source, search and apps tiles to the antenna tile.
        const string Start = "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 8000\n" +
            "key Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 300\n" +
            "key Right\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\n";

        // A first start of the bar with no hand-off and a ready TV service; what the run left behind goes.
        static string RunBar(string commands, string device = null, string until = null)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            bool ready = File.Exists(TvsReady);
            try
            {
                if (oldHandOff != null)
                    File.Delete(HandOff);
                File.WriteAllText(TvsReady, "");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                return until == null ? StandInRun.Run(Program, commands, device)
                    : StandInRun.Run(Program, new Func<string>[] { () => commands, () => StandInRun.AfterLog(until, "exit\n") }, device, new string[0]);
            }
            finally
            {
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                if (!ready)
                    File.Delete(TvsReady);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
            }
        }

        // The channel row is device.json's channels (context-aware service, names and numbers from the TV service);
        // Return on a channel hands it to the TV viewer with its service id.
        [Fact]
        public void ChannelRowShowsTheChannelsAndReturnTunesOne()
        {
            string output = RunBar(Start + "key Right\nwait 500\nkey Up\nwait 500\ndump\nkey Right\nkey Right\nkey Return\nwait 500\nexit\n");

            Assert.Contains("ImplNUI.AddItem entity=s/livetv@RF to parent=s/app.layer", StandInRun.LastError);
            Assert.Contains("I/TVService: com.quavilor.IServiceNavigation GetServiceList", StandInRun.LastError);
            string row = output.Substring(output.IndexOf("AcceleratorPageView[0].List"));
            foreach (string channel in new[] { "7-1", "9-1", "11-2" })
                Assert.Contains("FSTextLabel text=\"" + channel + "\"", row);
            Assert.Equal(2, output.Split("FunctionIconView").Length - 1);
            Assert.Matches("I/AppManager: .*launch app=org.tizen.tv-viewer .*change_source_with_svcid=1001", StandInRun.LastError);
        }

        // A set-top box on HDMI 1 run over IP (device.settop.json): its function tile sends the key to the box's
        // remote-key service (the bar: the antenna tile, then the box's); with the service not there, the failed
        // request is only logged.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetTopFunctionSendsItsKey(bool serviceRuns)
        {
            const int port = 4000;
            Process settop = null;
            var keys = new System.Text.StringBuilder();
            if (serviceRuns)
            {
                var start = new ProcessStartInfo("python3") { RedirectStandardError = true };
                start.ArgumentList.Add(Path.Combine(StandInRun.RepoRoot, "stubs/settop/remote_key_server.py"));
                start.ArgumentList.Add(port.ToString());
                settop = Process.Start(start);
                settop.ErrorDataReceived += (s, e) => { lock (keys) keys.AppendLine(e.Data); };
                settop.BeginErrorReadLine();
                Thread.Sleep(1000);
            }
            try
            {
                RunBar(Start + "key Right\nwait 500\nkey Right\nwait 500\nkey Up\nwait 500\nkey Return\nwait 1500\nexit\n",
                    Path.Combine(StandInRun.RepoRoot, "stubs/device.settop.json"));

                Assert.Contains("ImplNUI.AddItem entity=s/livetv.func.http@HDMI1/0.Home", StandInRun.LastError);
                Assert.Contains("[HTTP RequestAsync] http://localhost:4000/api/v1/dish/remotekeycommand/Menu", StandInRun.LastError);
                if (serviceRuns)
                {
                    Assert.Contains("[HTTP RESPONSE] StatusCode: OK", StandInRun.LastError);
                    lock (keys) Assert.Contains("I/SetTopBox: provider=dish key=Menu", keys.ToString());
                }
                else
                {
                    Assert.DoesNotContain("[HTTP RESPONSE]", StandInRun.LastError);
                    Assert.Contains("Connection refused", StandInRun.LastError);
                }
            }
            finally
            {
                if (settop != null)
                {
                    settop.Kill();
                    settop.WaitForExit();
                }
            }
        }

        // device.livetv.json: the TV showing an app, a cable box the MBR service runs on HDMI 1, a TV key operator on the
        // antenna, TV Plus with its store app, an RVU source. The bar: the antenna tile, the box's, TV Plus. The program
        // exits once its log holds until.
        static string RunLiveTV(string commands, string until) =>
            RunBar(Start + commands, Path.Combine(StandInRun.RepoRoot, "stubs/device.livetv.json"), until);

        // Return on the box's Guide while the TV is on another source: the TV viewer switches it, the key waits for
        // the switch and goes out on the change notice.
        [Fact]
        public void SetTopKeyAskedOffItsSourceIsSentAfterTheSwitch()
        {
            RunLiveTV("key Right\nwait 500\nkey Right\nwait 500\nkey Up\nwait 500\nkey Right\nwait 300\nkey Return\n", "I/Mbr: send key=34");

            string log = StandInRun.LastError;
            Assert.Contains("launch app=org.tizen.tv-viewer operation= uri= change_source=13", log);
            int queued = log.IndexOf("Set deferred job"), switched = log.IndexOf("I/TVService: source 13 set by the TV viewer");
            Assert.InRange(queued, 0, switched);
            Assert.InRange(log.IndexOf("I/Mbr: send key=34"), switched, int.MaxValue);
        }

        // The TV key operator (the CA module's): the antenna tile shows its logo, its row its applications; Return on
        // Home launches the operator's home application.
        [Fact]
        public void TvKeyRowLaunchesTheOperatorsApplication()
        {
            string output = RunLiveTV("key Right\nwait 500\nkey Up\nwait 500\ndump\nkey Return\n", "I/CA: launch operator app");

            Assert.Contains("ImplNUI.AddItem entity=s/livetv.func.tv_key@RF.Home to parent=s/livetv.func_layer.tv_key@RF", StandInRun.LastError);
            Assert.Contains("/ca/guide_logo.png\"", output);
            Assert.Contains("I/CA: launch operator app type=home url=https://operator.example.org/home", StandInRun.LastError);
        }

        // TV Plus in the US with the TV Plus store installed: its row offers the store (Shop), Return launches it.
        [Fact]
        public void TVPlusRowOffersTheStoreApp()
        {
            string output = RunLiveTV("key Right\nwait 500\nkey Right\nwait 500\nkey Right\nwait 500\nkey Up\nwait 500\ndump\nkey Right\nwait 300\nkey Return\n", "launch app=Tp4Ks8Wq2e");

            Assert.Contains("FSTextLabel text=\"Shop\"", output);
            Assert.Contains("I/WebAppService: launch app=Tp4Ks8Wq2e", StandInRun.LastError);
        }

        // The RVU source added to the bar from the source row and put down with one Return (the move finishes): its row's
        // Home sends the Menu key through the RVU client.
        [Fact]
        public void RvuTileFromTheSourceRowSendsItsKey()
        {
            RunLiveTV("key Left\nkey Left\nwait 300\nkey Up\nwait 800\nkey Right\nwait 300\nkey Right\nwait 300\nkey Up\nwait 500\n"
                + "key Return\nwait 1500\nkey Return\nwait 1500\nkey Up\nwait 800\nkey Return\n", "launch app=org.tizen.RVUCApp");

            Assert.Contains("AddToHome requested - ID:s/livetv@RVU", StandInRun.LastError);
            Assert.Contains("Original Component ID: s/source.layer.rvu@RVU/rvu-server-1", StandInRun.LastError);
            Assert.Contains("ViewController.MoveModeUpdated Finish", StandInRun.LastError);
            Assert.Matches("launch app=org.tizen.RVUCApp [^\n]*shef_type=key shef_value=Menu", StandInRun.LastError);
        }
    }

    // The tile's own rules: the source value of a tile id, the source it stands for, and the tiles it draws.
    public class LiveTVRuleTests
    {
        [Theory]
        [InlineData("HDMI3/1", EParamSource.HDMI, 3, 1, ESourceType.HDMI3)]
        [InlineData("av1/2", EParamSource.AV, 0, 2, ESourceType.AV1)]
        [InlineData("rf", EParamSource.RF, 0, -1, ESourceType.TV)]
        [InlineData("HDMI", EParamSource.Unknown, 0, -1, ESourceType.Undefined)]
        public void SourceValueGivesSourcePortAndIndex(string value, EParamSource source, int port, int mbrIndex, ESourceType type)
        {
            var param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(value, ref param);
            Assert.Equal((source, port, mbrIndex, type), (param.Source, param.HdmiPort, param.MbrIndex, param.SourceType));
        }

        // An AV or COMP input without an MBR entry (index -1) is the bare source name to the source manager, as its
        // source ID is; with an entry, the index follows a slash.
        [Theory]
        [InlineData(EParamSource.AV, -1, "AV1")]
        [InlineData(EParamSource.COMP, -1, "COMP1")]
        [InlineData(EParamSource.AV, 2, "AV1/2")]
        public void InputWithoutMbrEntryIsItsBareSourceName(EParamSource source, int mbrIndex, string id)
        {
            Assert.Equal(id, LiveTVUtil.GetSourceIDForSourceManager(source, 0, mbrIndex));
            Assert.Equal(LiveTVUtil.GetLiveTVSourceID(source, 0, mbrIndex), LiveTVUtil.GetSourceIDForSourceManager(source, 0, mbrIndex));
        }

        // A one-part channel shows its major alone; a named channel moves the number to the subtitle; no logo
        // draws the major on the default background.
        [Theory]
        [InlineData(7, 65534, null, "7", null)]
        [InlineData(7, 1, "City News", "City News", "7-1")]
        public void DefaultChannelTileTitles(int major, int minor, string name, string title, string subtitle)
        {
            var tile = JObject.Parse(ResourceDefaultCh.GenerateDefaultCh(new UIDataDefaultCh { ChMajor = major, ChMinor = minor, ChName = name }));
            Assert.Equal((title, subtitle), ((string)tile["title"], (string)tile["subtitle"]));
            Assert.Equal(major.ToString(), (string)tile["extension"]["channel_name"]);
        }

        // An input without its own icon falls back to the icon-and-title tile with the category's icon.
        [Theory]
        [InlineData("GAME_CONSOLE", "Resource/source/launcher/small/eden_lt_icon_gameconsole.png")]
        [InlineData(null, "Resource/livetv/launcher/eden_lt_icon_stbip.png")]
        public void InputWithoutIconTakesItsCategoryIcon(string category, string icon)
        {
            var tile = JObject.Parse(ResourceLiveTV.GenerateLauncherIcon(new UIDataLauncher { source = "HDMI", source_category = category }));
            Assert.Equal(("IconTitleLauncher", icon), ((string)tile["type"], (string)tile["unfocused_icon"]));
            Assert.Null((string)tile["focused_icon"]);
        }
    }
}
