using System;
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
    /// <summary>The default device state (stubs/device.json) changed as a test of the ads, music ID or demo tile needs.</summary>
    static class PlugInDevice
    {
        public static string State(Action<JsonObject> edit)
        {
            var device = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"))).AsObject();
            edit(device);
            return device.ToJsonString();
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
            string device = Path.GetTempFileName();
            File.WriteAllText(device, PlugInDevice.State(d => d["musicRecognised"] = new JsonArray(new JsonObject { ["songTitle"] = "Night Ferry by The Test Quartet" })));
            var helper = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
            helper.ArgumentList.Add(Path.Combine(StandInRun.RepoRoot, "stubs/MusicHelper/music_helper.py"));
            helper.Environment["TV_DEVICE_JSON"] = device;
            using (var recogniser = Process.Start(helper))
            {
                try
                {
                    Assert.StartsWith("listening on ws://127.0.0.1:9012", recogniser.StandardOutput.ReadLine());
                    string output = FirstScreenRun.Run(File.ReadAllText(device), "[]", CompSourceTests.LeftEnd + "key Right\nkey Right\nkey Right\nwait 1000\ndump\n");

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
