using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // CoBA's setting plug-in (012 with 050's resources) at CoBA's start.
    public class CoBASettingTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        // Runs CoBA from a first start (no saved launcher) with the smart hub key, then the commands in parts (a part may
        // first wait for the log, StandInRun.AfterLog); returns the dumps.
        static string Run(params Func<string>[] parts)
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                if (hadData)
                    Directory.Delete(AppData, true);
                return StandInRun.Run(Program, parts.Prepend(() => "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\n")
                    .Append(() => "exit\n").ToArray(), null, new string[0]);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }

        // The factory loads its resources from the setting package and the setting tile joins the system group with
        // its row of quick settings, the eleven of the region's list (past the sound mode, which reaches the external speaker
        // service: no sound bar), all handed to the back end; with the tile focused (the group's second), the row shows
        // the sound mode's value; every native call of the row finds its library and entry point.
        [Fact]
        public void SettingTileWithItsQuickSettings()
        {
            string dump = Run(() => StandInRun.AfterLog("CheckTime END  : ThreadAllocForMainThread s/setting.layer, cur_cnt:0, new_cnt:11",
                "key Left Left Left Left Left Left\nwait 300\nkey Right\nwait 1000\ndump\n"));
            string log = StandInRun.LastError;
            Assert.Matches(@"ResourceSetting BasePath: \S*/com\.quavilor\.tv\.coba\.setting/shared/res/", log);
            Assert.Contains("ImplNUI.AddItem entity=s/setting to parent=s/system.layer", log);
            Assert.Contains("ImplNUI.AddItem entity=s/setting.layer to parent=s/setting", log);
            foreach (string tile in new[] { "emanual", "picturemode", "soundmode", "soundoutput", "gamemode", "caption", "sleeptimer", "network", "colortone", "audioformat", "storedemo" })
                Assert.Contains("ImplNUI.AddItem entity=s/setting.layer." + tile + " to parent=s/setting.layer", log);
            Assert.Matches("TextLabel text=\"Standard\"[^\n]*\n[^\n]*\n[^\n]*\n *TextLabel text=\"Sound Mode\"", dump);
            Assert.DoesNotMatch("EntryPointNotFound|DllNotFound", log);
        }

        // Voice "open Quick Settings" (the assistant's tvLauncher.Open for the item QuickSettings, the setting tile's
        // action) shows the launcher hidden by Back with the setting tile focused; "close" hides it again (once on screen:
        // CoBA, the device's home screen, runs as its app, and the TV keeps its window's state).
        [Fact]
        public void VoiceOpensAndClosesQuickSettings()
        {
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.coba";
            string[] dumps;
            try
            {
                dumps = Run(() => "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key --caller=org.tizen.voice-client\n",
                    () => StandInRun.AfterLog("CheckTime END  : Initialize Bixby", "key XF86Back\n"),
                    () => StandInRun.AfterLog("WindowHider.OnHideFinished", "bixbyaction tvLauncher.Open item=QuickSettings action=open\n"),
                    () => StandInRun.WaitForLog("action request 1", "FocusChange tile=s/setting focused=True") ? "wait 500\ndump\n"
                        + "bixbyaction tvLauncher.Close item=QuickSettings action=close\n" : "",
                    () => StandInRun.WaitForLog("action request 2", "WindowHider.OnHideFinished") ? "dump\n" : "").Split("Layer name=\"RootLayer\"");
            }
            finally
            {
                StandInRun.Environment.Remove("TV_APP_ID");
            }
            Assert.Equal(3, dumps.Length);
            Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*visible=true", dumps[1]);
            Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*visible=false", dumps[2]);
        }

        // Runs CoBA from a first start (no saved launcher) with the smart hub key, moves from the start's focus (the live
        // TV tile) to the setting tile and up to its row's picture mode, then the commands.
        static string RunAtPictureMode(string commands, string device = null)
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                if (hadData)
                    Directory.Delete(AppData, true);
                return StandInRun.Run(Program, "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 3000\n"
                    + "key Left Left Left Left\nwait 500\nkey Up\nwait 300\nkey Right\nwait 300\n" + commands + "exit\n", device);
            }
            finally
            {
                if (device != null)
                    File.Delete(device);
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }

        // CoBA's device.json with a change, written to a file of the test's name.
        static string Device(string name, Action<Newtonsoft.Json.Linq.JObject> change)
        {
            string program = System.IO.Path.Combine(StandInRun.RepoRoot, Program);
            var state = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(program), "device.json")));
            change(state);
            string device = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "coba-setting-" + name + ".json");
            File.WriteAllText(device, state.ToString());
            return device;
        }

        // The picture mode quick setting: Return sets the next mode through Avoc (the device's Standard, then Natural)
        // and the tile shows the new mode.
        [Fact]
        public void PictureModeQuickSettingSetsTheNextModeThroughAvoc()
        {
            string output = RunAtPictureMode("dump\nkey Return\nwait 1000\ndump\n");
            string[] dumps = output.Split("Layer name=\"RootLayer\"");
            Assert.Equal(3, dumps.Length);
            Assert.Contains("TextLabel text=\"Picture Mode\"", dumps[1]);
            Assert.DoesNotContain("TextLabel text=\"Natural\"", dumps[1]);
            Assert.Contains("I/Avoc: set pictureMode=65542", StandInRun.LastError);
            Assert.Matches("SettingIconView(?:[^\n]*\n)*?[^\n]*TextLabel text=\"Picture Mode\"(?:[^\n]*\n){2}[^\n]*\n *TextLabel text=\"Natural\"", dumps[2]);
        }

        // The quick setting goes through the picture modes Avoc offers in their order, past the last back to the first:
        // without Natural on offer, Standard is followed by Movie, Dynamic and Standard.
        [Fact]
        public void PictureModeCyclesThroughTheOfferedModesAndWraps()
        {
            string device = Device("picture", state => state["avoc"]["pictureModes"] = "65536,65537,65538");
            RunAtPictureMode("key Return\nwait 600\nkey Return\nwait 600\nkey Return\nwait 600\n", device);
            Assert.Matches("(?s)I/Avoc: set pictureMode=65538\n.*I/Avoc: set pictureMode=65536\n.*I/Avoc: set pictureMode=65537\n", StandInRun.LastError);
            Assert.DoesNotContain("pictureMode=65542", StandInRun.LastError);
        }

        // In Europe the row holds PIP (seven right of the e-Manual); with the settings service disabling it, Return on
        // its menu's entry says why and opens no settings page.
        [Fact]
        public void DisabledPipMenuEntrySaysWhyAndOpensNoSettings()
        {
            string device = Device("pip", state =>
            {
                state["vconf"]["db/coba/key_java_folder_nav_region"] = 1;
                state["settingsMenu"] = new Newtonsoft.Json.Linq.JObject { ["pip"] = false };
            });
            string output = RunAtPictureMode("key Right Right Right Right Right Right\nwait 500\nkey Up\nwait 500\nkey Return\nwait 1000\ndump\n", device);
            Assert.Contains("ImplNUI.AddItem entity=s/setting.layer.pip to parent=s/setting.layer", StandInRun.LastError);
            Assert.DoesNotContain("pip-shortcuts", StandInRun.LastError);
            Assert.Matches("Popup [^\n]*visible=true \\*", output);
        }

        // The sound mode quick setting (right of the picture mode) shows the device's mode, Movie (3), and Return sets
        // the next mode Avoc offers, Clear Voice (4).
        [Fact]
        public void SoundModeShowsTheDeviceModeAndReturnSetsTheNextOffered()
        {
            string device = Device("sound", state => state["avoc"]["soundMode"] = 3);
            string[] dumps = RunAtPictureMode("key Right\nwait 500\ndump\nkey Return\nwait 1000\ndump\n", device).Split("Layer name=\"RootLayer\"");
            Assert.Equal(3, dumps.Length);
            Assert.Matches("TextLabel text=\"Movie\"[^\n]*\n[^\n]*\n[^\n]*\n *TextLabel text=\"Sound Mode\"", dumps[1]);
            Assert.Contains("I/Avoc: set soundMode=4", StandInRun.LastError);
            Assert.Matches("TextLabel text=\"Sound Mode\"(?:[^\n]*\n){2}[^\n]*\n *TextLabel text=\"Clear Voice\"", dumps[2]);
        }

        // The sleep timer quick setting (five right of the picture mode) shows the saved timer, 60 min with its 60 minutes
        // left, and each Return saves and shows the next: 120 min, 180 min, then off.
        [Fact]
        public void SleepTimerShowsTheSavedTimerAndReturnMovesToTheNext()
        {
            string device = Device("sleep", state =>
            {
                state["vconf"]["memory/menu/system/time/sleeptimer/savetime"] = 2;
                state["vconf"]["db/coba/key_autopoweroffstatus"] = "60";
            });
            string[] dumps = RunAtPictureMode("key Right Right Right Right Right\nwait 500\ndump\n"
                + string.Concat(System.Linq.Enumerable.Repeat("key Return\nwait 1000\ndump\n", 3)), device).Split("Layer name=\"RootLayer\"");
            Assert.Equal(5, dumps.Length);
            // (the tile's value labels take turns: each next one shows in the other)
            string before = "TextLabel text=\"VALUE\"[^\n]*\n[^\n]*\n[^\n]*\n *TextLabel text=\"Sleep Timer\"", after = "TextLabel text=\"Sleep Timer\"(?:[^\n]*\n){2}[^\n]*\n *TextLabel text=\"VALUE\"";
            Assert.Matches(before.Replace("VALUE", "60 min"), dumps[1]);
            Assert.Matches(after.Replace("VALUE", "120 min"), dumps[2]);
            Assert.Matches(before.Replace("VALUE", "180 min"), dumps[3]);
            Assert.Matches(after.Replace("VALUE", "Off"), dumps[4]);
        }
    }
}
