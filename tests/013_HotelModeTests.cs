using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Hotel;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class HotelModeTests
    {
        const string HotelHome = "i0xI7jUvCY";
        const string ServiceType = "http://developer.quavilor.com/tizen/metadata/service.type";

        // A hotel TV: system info 10030 names the hotel plug-in folder (bin/hotel/), the menu language in the form the
        // hotel's language tile reads, and the hotel's home app, a web app of the enterprise-home service type.
        internal static string HotelDevice(System.Action<JsonObject> edit = null) => PlugInDevice.State(d =>
        {
            edit?.Invoke(d);
            d["systemInfo"]["10030"] = "hotel";
            d["vconf"]["db/menu_widget/language"] = "en_US.utf8";
            d["apps"].AsArray().Add(new JsonObject { ["id"] = HotelHome, ["package"] = HotelHome, ["label"] = "Hotel Home",
                ["metadata"] = new JsonObject { [ServiceType] = "enterprise.home" } });
            d["webApps"][HotelHome] = new JsonObject { ["tizen_app_id"] = HotelHome, ["app_title"] = "Hotel Home", ["package_name"] = HotelHome, ["install_state"] = 1 };
        });

        internal static string HotelHandOff()
        {
            var list = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt"))).AsArray();
            list.Insert(0, new JsonObject { ["appId"] = HotelHome, ["appType"] = "web", ["launcherApp"] = "true", ["title"] = "Hotel Home",
                ["order"] = "0", ["focusedIcon"] = "/tmp/hotelhome_f.png", ["normalIcon"] = "/tmp/hotelhome_n.png" });
            return list.ToJsonString();
        }

        // In hotel mode the hotel plug-in's components replace the base ones: the hotel home app's tile takes the focus
        // at start (its focused layer shows), the quick-settings row begins with the hotel's language tile; hotel
        // mode's main runs beside FirstScreen's and goes on without the hotel home views, which are not installed.
        [Fact]
        public void HotelModeStartsWithTheHotelTiles()
        {
            string output = FirstScreenRun.Run(HotelDevice(), HotelHandOff(),
                "wait 3000\ndump\n" + string.Concat(Enumerable.Repeat("key Left\n", 8)) + "key Right\nwait 1000\nkey Up\nwait 500\ndump\n");
            string[] dumps = output.Split("Layer name=\"RootLayer\"");

            Assert.Contains("additionalDll : hotel", FirstScreenRun.Log);
            Assert.Contains("isEnterpriseHome: True", FirstScreenRun.Log);
            Assert.Contains($"ImplNUI.AddItem entity=d/webapp@{HotelHome} to parent=s/app.layer", FirstScreenRun.Log);
            Assert.Contains("ImplNUI.AddItem entity=d/webapp@vUf39tzQ3s.UniversalGuide to parent=s/app.layer", FirstScreenRun.Log);
            Assert.Contains("Couldn't initialize com.quavilor.tv.csfs views: System.IO.FileNotFoundException", FirstScreenRun.Log);
            string[] home = dumps[1].Split('\n').SkipWhile(l => !l.Contains($"name=\"d/webapp@{HotelHome}\"")).Take(4).ToArray();
            Assert.Matches("FSView .* visible=true", home[3]);
            Assert.Contains("CompositeTileView name=\"CompositeTileView\" pos=30,38 size=40x94", dumps[1]);

            Assert.Contains("ImplNUI.AddItem entity=s/hotel.setting.layer.language to parent=s/setting.layer", FirstScreenRun.Log);
            Assert.Contains("text=\"Language\"", dumps[2]);
            Assert.Contains("text=\"English\"", dumps[2]);
        }

        // The clone restore takes only the clone folder: it copies the hotel quick-settings list into the launcher's
        // data, empties the app row's cache and marks the restore, which the next start reads back; backup and
        // restore refuse any other folder.
        [Fact]
        public void CloneRestoreTakesTheSettingListAndMarksTheRestore()
        {
            string clone = DEF.CLONE_DIRECTORY;
            string[] missing = new[] { clone, DEF.HOME_APP_DATA_DIRECTORY }.Select(FirstFolderMissing).ToArray();
            try
            {
                Directory.CreateDirectory(clone);
                File.WriteAllLines(clone + DEF.HOTEL_SETTING_LAYER_CACHE, new[] { "s/hotel.setting.layer.language" });
                Directory.CreateDirectory(DB.PATH_DATA);
                using (var writer = new CSStreamWriter(DB.PATH_DATA + DEF.APP_LAYER_CACHE))
                    writer.WriteLine("d/webapp@x");

                Assert.False(HotelCloneManager.Restore("/tmp/other/"));
                Assert.False(HotelCloneManager.Backup("/tmp/other/"));
                Assert.False(HotelCloneManager.CheckCloneRestoring());

                Assert.True(HotelCloneManager.Restore(clone));
                Assert.Equal(new[] { "s/hotel.setting.layer.language" }, File.ReadAllLines(DB.PATH_DATA + DEF.HOTEL_SETTING_LAYER_CACHE));
                using (var reader = new CSStreamReader(DB.PATH_DATA + DEF.APP_LAYER_CACHE))
                    Assert.True(reader.EndOfStream());
                Assert.True(HotelCloneManager.CheckCloneRestoring());
            }
            finally
            {
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.CloneResult, "");
                foreach (string dir in missing.Where(d => d != null && Directory.Exists(d)))
                    Directory.Delete(dir, true);
            }
        }

        // After a clone restore (its mark OTVRestore in CloneResult), the hotel app row puts the clone's apps back once
        // the back end says the system info is ready: the clone's Weather, installed, comes onto the bar and the mark
        // is cleared, so the next start is no restore. A web app the web-app service does not list yet is waited for
        // (the row retries): nothing is added and the mark stays.
        [Theory]
        [InlineData("Wx8kT2mQ4r.WeatherNow", true)]
        [InlineData("Zz9NotYet01.Later", false)]
        public void RestoreBringsTheClonesAppsBackOnceSystemInfoIsReady(string app, bool installed)
        {
            string clone = DEF.CLONE_DIRECTORY, missing = FirstFolderMissing(clone);
            try
            {
                Directory.CreateDirectory(clone);
                using (var writer = new CSStreamWriter(clone + DEF.APP_LAYER_CACHE))
                    writer.WriteLine("d/webapp@" + app);
                string dump = FirstScreenRun.Run(HotelDevice(d =>
                {
                    d["vconf"]["db/eden/hotel/cloning/result"] = "OTVRestore";
                    d["webApps"]["Wx8kT2mQ4r.WeatherNow"]["firstscreen_icon_dir"] = "/tmp/weather/";
                }), HotelHandOff(), "wait 3000\ndump\n");

                Assert.Contains("LoadApps: d/webapp@" + app, FirstScreenRun.Log);
                Assert.Contains("[Event Received] SYSTEM_INFO_READY", FirstScreenRun.Log);
                Assert.Equal(installed, FirstScreenRun.Log.Contains($"ImplNUI.AddItem entity=d/webapp@{app} to parent=s/app.layer"));
                Assert.Equal(installed, FirstScreenRun.Log.Contains("SetConfigStr key: db/eden/hotel/cloning/result / value: \n"));
                Assert.Equal(installed, dump.Contains($"WebAppLauncherView name=\"d/webapp@{app}\""));
            }
            finally
            {
                if (missing != null && Directory.Exists(missing))
                    Directory.Delete(missing, true);
            }
        }

        // The hotel's language tile names the menu language of its locale: Slovenian for sl_SI, not Slovak.
        [Fact]
        public void LanguageTileNamesSlovenian()
        {
            string output = FirstScreenRun.Run(HotelDevice().Replace("en_US.utf8", "sl_SI.utf8"), HotelHandOff(),
                "wait 1500\n" + string.Concat(Enumerable.Repeat("key Left\n", 8)) + "key Right\nwait 1000\nkey Up\nwait 500\ndump\n");
            Assert.Contains("text=\"Slovenian\"", output);
            Assert.DoesNotContain("text=\"Slovak\"", output);
        }

        // The top folder of path that does not exist yet, or null.
        static string FirstFolderMissing(string path)
        {
            string missing = null;
            for (var dir = new DirectoryInfo(path); dir != null && !dir.Exists; dir = dir.Parent)
                missing = dir.FullName;
            return missing;
        }
    }
}
