using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Tizen.Tv.App.FirstScreen.Components.MusicID;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;

namespace Tests
{
    /// <summary>Runs FirstScreen (021) from its package on a first start, with the default device state changed as a test needs.</summary>
    static class PlugInStart
    {
        const string Program = "021_TizenTvAppFirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        public const string Start = "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer\n";
        // Where a run writes outside the repository: the hand-off folder, the exception logs, the image downloads.
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        /// <summary>The device state file: stubs/device.json changed by edit.</summary>
        public static string Device(Action<JsonObject> edit)
        {
            var device = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"))).AsObject();
            edit(device);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, device.ToJsonString());
            return file;
        }

        /// <summary>Runs the program with the commands; the log is then in StandInRun.LastError. What the run wrote is removed.</summary>
        public static string Run(string device, string commands)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string[] missing = Written.Select(w => { string m = null; for (var d = new DirectoryInfo(w); d != null && !d.Exists; d = d.Parent) m = d.FullName; return m; }).ToArray();
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.WriteAllText(HandOff, "[]");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                return StandInRun.Run(Program, commands, device);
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
                foreach (string dir in missing.Where(d => d != null && Directory.Exists(d)))
                    Directory.Delete(dir, true);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
            }
        }
    }

    [Collection("FirstScreen components")]
    public class CompMusicIDTests
    {
        // The search tile's music ID layer asks the recogniser (the stand-in on ws://localhost:9012) for the song
        // last recognised and shows it as a card beside the music ID icon.
        [Fact]
        public void MusicIdLayerShowsTheSongTheRecogniserSends()
        {
            string device = PlugInStart.Device(d => d["musicRecognised"] = new JsonArray(new JsonObject { ["songTitle"] = "Night Ferry by The Test Quartet" }));
            var helper = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
            helper.ArgumentList.Add(Path.Combine(StandInRun.RepoRoot, "stubs/MusicHelper/music_helper.py"));
            helper.Environment["TV_DEVICE_JSON"] = device;
            using (var recogniser = Process.Start(helper))
            {
                try
                {
                    Assert.StartsWith("listening on ws://127.0.0.1:9012", recogniser.StandardOutput.ReadLine());
                    string output = PlugInStart.Run(device, PlugInStart.Start + "wait 1500\nkey Left\nwait 1000\ndump\nexit\n");

                    Assert.Contains("ImplNUI.AddItem entity=s/musicid.layer to parent=s/search", StandInRun.LastError);
                    Assert.Contains("ImplNUI.AddItem entity=s/musicid.layer.musiciditem@MUSICID_ITEM to parent=s/musicid.layer", StandInRun.LastError);
                    string card = output.Substring(output.IndexOf("MusicIDItemView"));
                    Assert.Contains("TextLabel text=\"Night Ferry by The Test Quartet\"", card.Substring(0, card.IndexOf("MusicIDIconView")));
                }
                finally
                {
                    recogniser.Kill();
                    File.Delete(device);
                }
            }
        }

        // The layer is offered only when the music service's info says so; the card is listed only once a
        // detection has finished (with or without a song) or an earlier one came back with a song.
        [Theory]
        [InlineData("{\"status\":\"true\"}", ShazamDetectState.NotStart, 1)]
        [InlineData("{\"status\":\"true\"}", ShazamDetectState.GettingLast, 1)]
        [InlineData("{\"status\":\"true\"}", ShazamDetectState.DetectedNoData, 2)]
        [InlineData("{\"status\":\"true\"}", ShazamDetectState.GetLastDetectWithData, 2)]
        [InlineData("{\"status\":\"true\"}", ShazamDetectState.GetLastDetectNoData, 1)]
        [InlineData("{\"status\":\"false\"}", ShazamDetectState.DetectedWithData, 0)]
        [InlineData("not json", ShazamDetectState.DetectedWithData, 0)]
        public void LayerListsTheCardByDetectionStateWhenMusicIdIsSupported(string info, ShazamDetectState state, int count)
        {
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previous = backEnd.GetValue(null);
            string savedInfo = Tizen.TV.System.Vconf.GetString("db/music_service/info");
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                Tizen.TV.System.Vconf.SetString("db/music_service/info", info);
                ShazamDataManager.Instance.DetectState = state;
                Assert.True(new CompMusicIDLayerList().GetItems(out string[] items));
                Assert.Equal(new[] { "s/musicid.layer.musicidicon@MUSICID_ICON", "s/musicid.layer.musiciditem@MUSICID_ITEM" }.Take(count), items);
            }
            finally
            {
                ShazamDataManager.Instance.DetectState = ShazamDetectState.NotStart;
                Tizen.TV.System.Vconf.SetString("db/music_service/info", savedInfo ?? "");
                backEnd.SetValue(null, previous);
            }
        }
    }
}
