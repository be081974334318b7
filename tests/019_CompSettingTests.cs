using System.Linq;
using System.Reflection;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompSettingTests
    {
        const int Standard = 65537, Natural = 65542, Movie = 65538, Dynamic = 65536, Game = 65547;

        static int PictureMode()
        {
            Avocd.AvocGetPictureMode(out AvocPictureModee mode, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            return (int)mode;
        }

        // The setting tile stands in the system group, right of the notification tile at the bar's left end; focused,
        // it opens its quick-settings row, picture mode first;
        // Return on it sets the next mode through Avoc (the log of the stand-in) and the tile shows that mode.
        [Fact]
        public void SettingTileOpensItsQuickSettingsAndReturnSetsTheNextPictureMode()
        {
            string output = CompAmbientTests.RunFirstScreen("", "", $@", ""avoc"": {{ ""pictureMode"": {Standard}, ""pictureModes"": ""{Dynamic},{Standard},{Natural},{Movie}"" }}",
                "[]", "wait 2000\n" + string.Concat(Enumerable.Repeat("key Left\n", 8)) + "key Right\nwait 1000\nkey Up\nwait 500\ndump\nkey Return\nwait 3000\ndump\nexit\n");
            string[] dumps = output.Split("Layer name=\"RootLayer\"");

            Assert.Contains("ImplNUI.AddItem entity=s/setting to parent=s/system.layer", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/setting.layer.picturemode to parent=s/setting.layer", StandInRun.LastError);
            Assert.DoesNotContain("Can not alloc id : s/setting", StandInRun.LastError);
            // The key focus is in the quick-settings row, on the picture mode tile showing Standard.
            Assert.Matches("FSLinearView name=\"AcceleratorPageView\\[[0-9]\\].List\" .* visible=true \\*", dumps[1]);
            Assert.Contains("Standard_PICTURE MODE_n.png", dumps[1]);
            // The network quick setting shows device.json's connected Ethernet.
            Assert.Contains("Network_lan_connected.png", dumps[1]);
            Assert.DoesNotContain("text=\"Natural\"", dumps[1]);
            Assert.Contains($"I/Avoc: set pictureMode={Natural}", StandInRun.LastError);
            Assert.Contains("Natural_PICTURE MODE_n.png", dumps[2]);
            Assert.Contains("text=\"Natural\"", dumps[2]);
        }

        // A quick setting the settings service disables (PIP, on a hotel TV whose list holds it) keeps its menu's entry
        // from opening the settings page: Return on it says why instead.
        [Fact]
        public void DisabledPipMenuEntrySaysWhyAndOpensNoSettings()
        {
            string data = System.IO.Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/data/");
            string device = HotelModeTests.HotelDevice(d => d["settingsMenu"] = new System.Text.Json.Nodes.JsonObject { ["pip"] = false });
            string output = FirstScreenRun.RunAndRestart(device, HotelModeTests.HotelHandOff(),
                () => { System.IO.Directory.CreateDirectory(data); System.IO.File.WriteAllText(data + ".hotelSettingLayerCache", "s/setting.layer.pip\n"); return ""; },
                device,
                () => "wait 1500\n" + string.Concat(Enumerable.Repeat("key Left\n", 8)) + "key Right\nwait 1000\nkey Up\nwait 500\nkey Up\nwait 500\nkey Return\nwait 1000\ndump\n");

            Assert.Contains("ImplNUI.AddItem entity=s/setting.layer.pip to parent=s/setting.layer", FirstScreenRun.Log);
            Assert.DoesNotContain("pip-shortcuts", FirstScreenRun.Log);
            Assert.Matches("Popup [^\n]*visible=true \\*", output);
            Assert.Contains("PIP is not available.\"", output);
        }

        // The tile cycles through the normal modes the device offers (stubs/device.json: no calibrated one), wrapping to
        // the first after the last; in Game mode the picture settings are blocked, so Return keeps it.
        [Theory]
        [InlineData(Standard, Natural)]
        [InlineData(Movie, Dynamic)]
        [InlineData(Game, Game)]
        public void ReturnSetsTheNextModeOfTheList(int current, int next)
        {
            int previous = PictureMode();
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previousBackEnd = backEnd.GetValue(null);
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                Avocd.AvocSetPictureMode((AvocPictureModee)current, AvocSaveTypee.AVOC_SAVE_TYPE_STORE);
                var tile = new CompSettingPictureMode(null, "");
                tile.OnSelected(tile.CurrentElement);
                Assert.Equal(next, PictureMode());
            }
            finally
            {
                backEnd.SetValue(null, previousBackEnd);
                Avocd.AvocSetPictureMode((AvocPictureModee)previous, AvocSaveTypee.AVOC_SAVE_TYPE_STORE);
            }
        }

        // Return on the sound mode tile while a refresh has rebuilt its list but not yet its elements still sets the
        // mode after the current one (Movie to Clear Voice: stubs/avoc.c offers every sound mode) and shows its element.
        [Fact]
        public void SoundModeReturnDuringARefreshSetsTheNextMode()
        {
            Avocd.AvocGetSoundMode(out AvocAudioSoundModee previous, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previousBackEnd = backEnd.GetValue(null);
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                Avocd.AvocSetSoundMode((AvocAudioSoundModee)3, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                var tile = new CompSettingSoundMode(null, "");
                var elements = tile.Elements;
                typeof(CompSettingSoundMode).GetMethod("GenerateData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tile, null);
                tile.OnSelected(tile.CurrentElement);
                Avocd.AvocGetSoundMode(out AvocAudioSoundModee mode, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                Assert.Equal((AvocAudioSoundModee)4, mode);
                Assert.Same(elements[3], tile.CurrentElement);
            }
            finally
            {
                backEnd.SetValue(null, previousBackEnd);
                Avocd.AvocSetSoundMode(previous, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            }
        }
    }
}
