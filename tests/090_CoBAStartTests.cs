using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class CoBAStartTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";
        const string Images = "/opt/usr/home/owner/share/com.quavilor.tv.coba";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        const string Start = "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 2000\n";

        // A start with FirstScreen's sample hand-off (Guide, News, the browser), then the commands;
        // returns the dump (the log in StandInRun.LastError). What the run wrote goes, the hand-off is put back.
        static string Run(string commands, string deviceJson = null) => Run(deviceJson, () => commands);

        // As above, the commands in parts (a part may first wait for the log, StandInRun.AfterLog).
        static string Run(string deviceJson, params Func<string>[] parts)
        {
            bool hadData = Directory.Exists(AppData), hadImages = Directory.Exists(Images);
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.Copy(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt"), HandOff, true);
                return StandInRun.Run(Program, parts.Prepend(() => Start).Append(() => "exit\n").ToArray(), deviceJson, new string[0]);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
                if (!hadImages && Directory.Exists(Images))
                    Directory.Delete(Images, true);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
                else
                    File.Delete(HandOff);
            }
        }

        // The start loads the back end from the presentation package's shared/res/, hands it the main and shows the
        // launcher with the focus.
        [Fact]
        public void StartLoadsTheBackEndAndShowsTheLauncher()
        {
            string dump = Run("wait 1000\ndump\n");
            Assert.Contains("ImplNUI.Alloc", StandInRun.LastError);
            Assert.Contains("GUI Start - END", StandInRun.LastError);
            Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*\\*", dump);
            // The tiles held back while the modules started are filled: the system group and the hand-off's apps.
            Assert.Contains("SystemItemView name=\"s/source\"", dump);
            Assert.Contains("WebAppLauncherView name=\"d/webapp@vUf39tzQ3s.UniversalGuide\"", dump);
            Assert.Contains("WebAppLauncherView name=\"d/webapp@Qk2mT8wZp1.NewsDaily\"", dump);
        }

        // An app control naming a perfmon file and a line count saves the latest log lines there.
        [Fact]
        public void PerfmonRequestSavesTheLatestLog()
        {
            string path = Path.GetTempFileName();
            try
            {
                Run("appcontrol http://tizen.org/appcontrol/operation/default PERFMON_PATH=" + path + " PERFMON_LINE_NUM=20\n");
                Assert.Contains("Save Perfmon Log", StandInRun.LastError);
                Assert.Contains("LOG LatestLog END", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A theme whose mapping file maps no colours (no "environments"): the tiles are still filled.
        [Fact]
        public void ThemeFileWithoutColoursLeavesTheTilesFilled()
        {
            string theme = Path.Combine(StandInRun.RepoRoot,
                "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba.edenview/shared/res/Resource/json/theme_mapping.json");
            Directory.CreateDirectory(Path.GetDirectoryName(theme));
            File.WriteAllText(theme, "{\"images\":{}}");
            try
            {
                string dump = Run("wait 1000\ndump\n");
                Assert.Contains("SystemItemView name=\"s/source\"", dump);
                Assert.Contains("WebAppLauncherView name=\"d/webapp@vUf39tzQ3s.UniversalGuide\"", dump);
            }
            finally
            {
                File.Delete(theme);
            }
        }

        // From the system group's first tile (Left past its start), five times Right: the group's four other tiles,
        // then the app row's first, the live TV tile, and the web app after it.
        const string ToLiveTV = "wait 1000\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 300\n"
            + "key Right\nkey Right\nkey Right\nkey Right\nkey Right\nwait 300\n";

        static string[] Focused(string log) =>
            Regex.Matches(log, "FocusChange tile=(\\S+) focused=True").Select(m => m.Groups[1].Value).ToArray();

        // The first show focuses the tile the focus rules ask for, the live TV tile on the antenna: the tiles held back
        // while the modules started are filled before it.
        [Fact]
        public void FirstShowFocusesTheLiveTVTile()
        {
            Run(null, () => StandInRun.AfterLog("focused=True"));
            Assert.Equal("s/livetv@RF", Focused(StandInRun.LastError).First());
            Assert.DoesNotContain("Group index or item index is invalid", StandInRun.LastError);
        }

        [Fact]
        public void KeyRightMovesTheFocus()
        {
            Run(ToLiveTV + "key Right\nwait 300\n");
            string[] focused = Focused(StandInRun.LastError);
            Assert.Equal(new[] { "s/livetv@RF", "d/webapp@vUf39tzQ3s.UniversalGuide" }, focused.Skip(focused.Length - 2));
        }

        // Return on a web app's tile launches it through the web-app service.
        [Fact]
        public void KeyReturnLaunchesTheWebApp()
        {
            Run(ToLiveTV + "key Right\nwait 300\nkey Return\nwait 1000\n");
            Assert.Contains("I/WebAppService: launch app=vUf39tzQ3s.UniversalGuide", StandInRun.LastError);
        }

        static double PositionX(string dump, string tile) =>
            double.Parse(Regex.Match(dump, "name=\"" + Regex.Escape(tile) + "\" pos=(-?[\\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

        // The tile menu (Down) and its Move: Right moves the live TV tile past Guide, Return puts it down.
        [Fact]
        public void MenuMoveChangesTheDump()
        {
            string dump = Run(ToLiveTV + "dump\nkey Down\nwait 500\nkey Return\nwait 500\nkey Right\nwait 500\nkey Return\nwait 1000\ndump\n");
            string before = dump.Substring(0, dump.LastIndexOf("Layer name=\"RootLayer\"")), after = dump.Substring(before.Length);
            Assert.True(PositionX(before, "s/livetv@RF") < PositionX(before, "d/webapp@vUf39tzQ3s.UniversalGuide"));
            Assert.True(PositionX(after, "s/livetv@RF") > PositionX(after, "d/webapp@vUf39tzQ3s.UniversalGuide"));
        }

        // The menu's Remove asks first (Cancel has the focus; Left to Remove): the tile leaves the dump.
        [Fact]
        public void MenuRemoveChangesTheDump()
        {
            string dump = Run(ToLiveTV + "key Right\nwait 300\nkey Down\nwait 500\nkey Down\nwait 300\nkey Return\nwait 800\n"
                + "key Left\nwait 300\nkey Return\nwait 1500\ndump\n");
            Assert.Contains("Remove Guide from the Home Screen?", dump);
            Assert.Contains("RemoveComponent:d/webapp@vUf39tzQ3s.UniversalGuide", StandInRun.LastError);
            Assert.DoesNotContain("name=\"d/webapp@vUf39tzQ3s.UniversalGuide\"", dump);
        }

        // A web app whose metadata gives its menu as Remove alone gets only Remove: the app is found by its store id
        // although its application id is not its package's name.
        [Fact]
        public void MenuTakesTheAppsMenuMetadata()
        {
            string device = Path.GetTempFileName();
            try
            {
                File.WriteAllText(device, File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")).Replace(@"""label"": ""Guide"", ""metadata"": { ",
                    @"""label"": ""Guide"", ""metadata"": { ""http://developer.quavilor.com/tizen/metadata/menu"": ""remove"", "));
                string dump = Run(ToLiveTV + "key Right\nwait 300\nkey Down\nwait 500\ndump\n", device);
                Assert.Contains("TextLabel text=\"Remove\"", dump);
                Assert.DoesNotContain("TextLabel text=\"Move\"", dump);
            }
            finally
            {
                File.Delete(device);
            }
        }

        // The USB tile of the source row (Up from the source tile, Right twice), its menu (Up) and "Information": the
        // source plug-in invokes launch_usb_detail_info, which the source widget serves with its popup.
        [Fact]
        public void UsbInformationRunsThroughTheServiceManager()
        {
            string dump = Run("wait 1000\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 300\nkey Right\nkey Right\nwait 300\n"
                + "key Up\nwait 800\nkey Right\nwait 300\nkey Right\nwait 300\nkey Up\nwait 800\nkey Up\nwait 300\nkey Return\nwait 1500\ndump\n");
            Assert.Contains("InvokeService launch_usb_detail_info", StandInRun.LastError);
            Assert.Matches("Popup [^\n]*visible=true \\*", dump);
            Assert.Contains("TextLabel text=\"Stick\"", dump);
        }

        // The core hands the back end the first-screen component, its two layers and the hand-off's apps as web-app
        // tiles of the app layer, in the hand-off's order.
        [Fact]
        public void HandOffAppsGoToTheBackEndAsTiles()
        {
            Run("");
            string log = StandInRun.LastError;
            Assert.Contains("ImplNUI.AddItem entity=s/system.layer to parent=s/firstscreen", log);
            int guide = log.IndexOf("ImplNUI.AddItem entity=d/webapp@vUf39tzQ3s.UniversalGuide to parent=s/app.layer");
            int news = log.IndexOf("ImplNUI.AddItem entity=d/webapp@Qk2mT8wZp1.NewsDaily to parent=s/app.layer");
            Assert.True(guide >= 0 && news > guide);
        }

        // tnc_show=1 with the network down shows the network message box, its texts from the core's text assembly.
        [Fact]
        public void TncShowShowsTheNetworkMessage()
        {
            string device = Path.GetTempFileName();
            try
            {
                string state = File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"));
                File.WriteAllText(device, state.Replace("\"state\": \"Connected\"", "\"state\": \"Disconnected\""));
                string dump = Run("appcontrol http://tizen.org/appcontrol/operation/default tnc_show=1\nwait 1000\ndump\n", device);
                Assert.Matches("Popup [^\n]*visible=true \\*", dump);
                Assert.Contains("The network is not connected. Check the network connection.", dump);
                Assert.Contains("text=\"Troubleshoot\"", dump);
            }
            finally
            {
                File.Delete(device);
            }
        }

        // System info 706 (ambient screen support) puts the ambient app's native-app tile into the system group.
        [Fact]
        public void AmbientTileJoinsTheSystemGroupWithSystemInfo706()
        {
            string device = Path.GetTempFileName();
            try
            {
                string state = File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"));
                File.WriteAllText(device, state.Replace("\"804\": 0", "\"804\": 0, \"706\": 1"));
                Run(device, () => StandInRun.AfterLog("Load s/firstscreen -> s/ads"));
                Assert.Contains("ImplNUI.AddItem entity=s/nativeapp@org.tizen.ambientapp to parent=s/system.layer", StandInRun.LastError);
            }
            finally
            {
                File.Delete(device);
            }
        }

        // appId=<store id> adds the installed app to home: a new web-app tile in the app layer, saved in the app row.
        [Fact]
        public void AppIdAddsTheAppToHome()
        {
            Run("appcontrol http://tizen.org/appcontrol/operation/default appId=Wx8kT2mQ4r.WeatherNow\nwait 1500\n");
            Assert.Contains("AddComponent : d/webapp@Wx8kT2mQ4r.WeatherNow", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=d/webapp@Wx8kT2mQ4r.WeatherNow to parent=s/app.layer", StandInRun.LastError);
        }

        // A notification count shows the badge on the notification tile: the count's digit over the badge's background.
        [Fact]
        public void NotificationCountShowsTheBadge()
        {
            string dump = Run(null, () => "vconf db/notification/noti_count 4\n", () => StandInRun.AfterLog("\"badge_number\": 4", "wait 500\ndump\n"));
            Assert.Contains("BadgeLabel url=\"", dump);
            Assert.Contains("eden_launcher_noti_badge_4_n.png\"", dump);
        }

        // Once the voice client is ready the launcher's commands are set on it as the core's words, not their text ids.
        [Fact]
        public void VoiceCommandsAreTheCoresWords()
        {
            Run(null, () => StandInRun.AfterLog("set NormalCommand list"));
            Assert.Matches(@"set NormalCommand list \(\d+\): Options\|Remove\|Add to Home\|Settings\|Search\|Apps\|", StandInRun.LastError);
        }

        // The app row's tiles reach the service plug-in manager through the launcher list (db/eden/launcher/list), which
        // the app list writes as the manager reads it.
        [Fact]
        public void LauncherListReachesTheServicePluginManager()
        {
            Run(null, () => StandInRun.AfterLog("AddServicePlugin Qk2mT8wZp1.NewsDaily"));
            Assert.Contains("Store ID :[vUf39tzQ3s.UniversalGuide] / Component ID : [d/webapp@vUf39tzQ3s.UniversalGuide]", StandInRun.LastError);
            Assert.Contains("AddServicePlugin vUf39tzQ3s.UniversalGuide", StandInRun.LastError);
        }

        // Back hides the launcher: the app's metadata registers it (register_keylist) with the window hider.
        [Fact]
        public void BackHidesTheLauncher()
        {
            string dump = Run(null, () => "wait 1000\nkey XF86Back\n", () => StandInRun.AfterLog("WindowHider.OnHideFinished", "dump\n"));
            Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*visible=false", dump);
        }

        // A request from the voice client starts the voice entry: the assistant's library is loaded from bin/ and its members found.
        [Fact]
        public void VoiceClientsRequestLoadsTheAssistant()
        {
            Run(null, () => "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key --caller=org.tizen.voice-client\n",
                () => StandInRun.AfterLog("CheckTime END  : Initialize Bixby"));
            Assert.Contains("Property : ActionExecutionRequestedEventHandler", StandInRun.LastError);
            Assert.DoesNotContain("BixbyMethod is missing", StandInRun.LastError);
        }

        // The demo package on the USB drive, with the hidden firmware-download menu on, is asked to be installed (the
        // package manager knows no such package).
        [Fact]
        public void DemoPackageOnTheUsbDriveIsInstalled()
        {
            const string Drive = "/opt/media/USBDriveA1", Tpk = Drive + "/com.quavilor.tv.coba.demo.tpk";
            bool hadDrive = Directory.Exists(Drive);
            Directory.CreateDirectory(Drive);
            File.WriteAllText(Tpk, "");
            try
            {
                Run(null, () => "vconf db/coba/hidden_fw_download_on 1\n", () => StandInRun.AfterLog("install " + Tpk));
                Assert.Contains("install " + Tpk + " (Tpk) refused", StandInRun.LastError);
            }
            finally
            {
                File.Delete(Tpk);
                if (!hadDrive)
                    Directory.Delete(Drive, true);
            }
        }

        // The start switches the preview sync on: the content service's notice that Guide's rows were stored again is read
        // by the preview refresh port's listener, which reads the package's rows again, and Guide's row shows the new one.
        [Fact]
        public void ContentServiceNoticeBringsTheNewRowsToTheTile()
        {
            string device = Path.GetTempFileName();
            File.WriteAllText(device, PreviewTileMenuTests.GuideDevice());
            try
            {
                string dump = PreviewTileMenuTests.WithPreviewNotices("com.quavilor.tv.coba", post => Run(device, () =>
                {
                    StandInRun.WaitForLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@1");
                    PreviewTileMenuTests.GuideRowsStoredAgain(device);
                    post("vUf39tzQ3s");
                    StandInRun.WaitForLog("CheckTime END  : LoadpreviewDB:vUf39tzQ3s");
                    return StandInRun.AfterLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@2",
                        ToLiveTV + "key Right\nwait 1000\ndump\n");
                }));
                Assert.Contains("CheckTime END  : LoadpreviewDB:vUf39tzQ3s", StandInRun.LastError);
                Assert.Contains("TextLabel text=\"Irises\"", dump);
                Assert.DoesNotContain("Sunflowers", dump);
                Assert.DoesNotContain("Water Lilies", dump);
            }
            finally
            {
                File.Delete(device);
            }
        }

        // icon_updated=1 refreshes the web-app tiles' icons from the web-app service.
        [Fact]
        public void IconUpdatedRefreshesTheIcons()
        {
            Run("appcontrol http://tizen.org/appcontrol/operation/default icon_updated=1\nwait 1000\n");
            Assert.Contains("WAS Icon Update (vUf39tzQ3s.UniversalGuide)", StandInRun.LastError);
            Assert.Contains("WAS Icon Update (Qk2mT8wZp1.NewsDaily)", StandInRun.LastError);
        }
    }
}
