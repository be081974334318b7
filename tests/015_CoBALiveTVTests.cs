using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // CoBA's live TV plug-in (015 and 054's CoBA halves) at CoBA's start.
    public class CoBALiveTVTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";
        const string TvsReady = "/run/tvs_ready";

        // A first start (no data folder) with a ready TV service; once the live TV tile's channel row is added, the
        // commands, then the parts that follow them. Returns the dumps.
        static string FirstStart(string commands, params Func<string>[] then)
        {
            bool hadData = Directory.Exists(AppData);
            bool ready = File.Exists(TvsReady);
            try
            {
                File.WriteAllText(TvsReady, "");
                if (Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
                return StandInRun.Run(Program, new Func<string>[]
                {
                    () => "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\n",
                    () => StandInRun.AfterLog("entity=s/livetv.default_ch@RF.Default.0-0.1003", "wait 500\n" + commands),
                }.Concat(then).ToArray(), null, new string[0]);
            }
            finally
            {
                if (!ready)
                    File.Delete(TvsReady);
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }

        // A first start with a ready TV service: the live TV tile joins the app row with its function row (the TV's
        // Channel List and Schedule Manager) and its channel row (one default channel tile a channel of the TV
        // service), all handed to the back end.
        [Fact]
        public void LiveTVTileWithItsFunctionAndChannelRows()
        {
            FirstStart("exit\n");
            string log = StandInRun.LastError;
            Assert.Contains("ImplNUI.AddItem entity=s/livetv@RF to parent=s/app.layer", log);
            Assert.Contains("ImplNUI.AddItem entity=s/livetv.func.tv_app@RF.ChannelList to parent=s/livetv.func_layer.tv_app@RF", log);
            Assert.Contains("ImplNUI.AddItem entity=s/livetv.func.tv_app@RF.SchedManager to parent=s/livetv.func_layer.tv_app@RF", log);
            foreach (string service in new[] { "1001", "1002", "1003" })
                Assert.Contains($"ImplNUI.AddItem entity=s/livetv.default_ch@RF.Default.0-0.{service} to parent=s/livetv.ch_layer.context_aware@RF", log);
        }

        // The live TV tile's row: from the start's focus, the tile, key Up reaches its row,
        // which shows the function row and one tile a channel of the TV service (its name and number); Return on the
        // first channel hands it to the TV viewer.
        [Fact]
        public void ChannelRowShowsTheChannelsAndReturnTunesOne()
        {
            string dump = FirstStart("key Up\nwait 500\ndump\nkey Right Right Return\n",
                () => StandInRun.AfterLog("change_source_with_svcid=1001", "exit\n"));
            string log = StandInRun.LastError;
            Assert.Matches("FSLinearView name=\"AcceleratorPageView\\[\\d\\].List\"[^\n]*\\*\n", dump);
            Assert.Contains("TextLabel text=\"Channel List\"", dump);
            Assert.Contains("TextLabel text=\"Schedule Manager\"", dump);
            foreach (var (name, number) in new[] { ("City News", "7"), ("Nature One", "9"), ("Sports Live", "11") })
                Assert.Matches($"LiveTVDefaultChView[^\\n]*\\n(?:[^\\n]*\\n)*? *TextLabel text=\"{name}\"(?:[^\\n]*\\n)*? *TextLabel text=\"{number}\" pos=0,-41", dump);
            Assert.Contains("Changing Channel >>>>> RF.0 -> (7-1, 1001)", log);
            Assert.Matches("launch app=org.tizen.tv-viewer [^\n]*change_source_with_svcid=1001", log);
        }

        // The TV showing an app (vconf current_source app-source): Channel List switches the TV to the antenna through the
        // TV viewer, waits until the TV service is on it and then opens the channel list.
        [Fact]
        public void ChannelListSwitchesToTheAntennaThenOpensTheChannelList()
        {
            FirstStart("vconf memory/eden/source/current_source app-source\nwait 500\nkey Up\nwait 500\nkey Return\n",
                () => StandInRun.AfterLog("launch app=org.tizen.channel-list", "exit\n"));
            string log = StandInRun.LastError;
            Assert.Matches("launch app=org.tizen.tv-viewer [^\n]*change_source=0", log);
            Assert.InRange(log.IndexOf("I/TVService: source 0 set by the TV viewer"), 0, log.IndexOf("Changing Source is completed."));
            Assert.Contains("launch app=org.tizen.channel-list", log);
        }
    }
}
