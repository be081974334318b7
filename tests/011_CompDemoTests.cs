using System.IO;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Demo;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompDemoTests
    {
        // The demo tile joins the bar once the demo flag file (the mount path name with "-demo") is found on the
        // first USB drive; the bar polls for it ten seconds after the start, then every three.
        [Fact]
        public void DemoTileAppearsWhenTheFlagFileIsOnTheUsbDrive()
        {
            string usb = Directory.CreateTempSubdirectory("usb").FullName;
            string device = PlugInDevice.State(d =>
            {
                d["vconf"]["db/first_screen/mount_path_name"] = "DemoCheck";
                d["usbData"]["usb1"]["devicePath"] = usb;
            });
            try
            {
                File.WriteAllText(Path.Combine(usb, "DemoCheck-demo"), "");
                string output = FirstScreenRun.Run(device, "[]", "wait 12500\ndump\n");

                Assert.Contains("ImplNUI.InsertItem entity=d/demo to parent=s/app.layer", StandInRun.LastError);
                Assert.Contains("ImplNUI.AddItem entity=d/demo.layer to parent=d/demo", StandInRun.LastError);
                Assert.Contains("TextLabel text=\"Demo Test\"", output.Substring(output.IndexOf("DemoView")));
            }
            finally
            {
                Directory.Delete(usb, true);
            }
        }

        // A demo entry shows the preview its instance names; the resource packages of this program and "gc" map to
        // their fixed previews, any other instance to a default preview titled with its own name.
        [Theory]
        [InlineData("gc", "Garbage Collect")]
        [InlineData(".res.tizen30", "Tizen 3.0")]
        [InlineData(".res.tizen-lite", "Tizen Lite")]
        [InlineData("guilog", "guilog")]
        public void EntryShowsThePreviewItsInstanceNames(string instance, string title)
        {
            var entry = new CompDemoGUISelectElement(new CompDemoGUISelect(null, instance.StartsWith(".") ? DB.PACKAGE_NAME + instance : instance));
            entry.Update();
            Assert.Equal(title, (string)JObject.Parse(entry.UIJson)["title"]);
        }

        // A stored ratio cut short (an interrupted write) is read as the default ratio: the ratio entry is still made
        // and shows its preview.
        [Fact]
        public void RatioEntryIsMadeFromAShortRatioFile()
        {
            string file = DB.PATH_DATA + "ratio";
            byte[] old = File.Exists(file) ? File.ReadAllBytes(file) : null;
            Directory.CreateDirectory(DB.PATH_DATA);
            File.WriteAllBytes(file, new byte[3]);
            try
            {
                var entry = new CompDemoGUISelectElement(new CompDemoGUISelect(null, "ratio"));
                entry.Update();
                Assert.Equal("ratio", (string)JObject.Parse(entry.UIJson)["title"]);
            }
            finally
            {
                if (old != null)
                    File.WriteAllBytes(file, old);
                else
                    File.Delete(file);
            }
        }
    }
}
