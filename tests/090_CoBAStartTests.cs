using System.IO;
using Xunit;

namespace Tests
{
    public class CoBAStartTests
    {
        const string Program = "090_TizenTVServiceCoBACore/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";
        const string Images = "/opt/usr/home/owner/share/com.quavilor.tv.coba";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        const string Start = "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 2000\n";

        // A start with FirstScreen's sample hand-off (Guide, News, the browser), then the commands;
        // returns the dump (the log in StandInRun.LastError). What the run wrote goes, the hand-off is put back.
        static string Run(string commands, string deviceJson = null)
        {
            bool hadData = Directory.Exists(AppData), hadImages = Directory.Exists(Images);
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.Copy(Path.Combine(StandInRun.RepoRoot, "021_TizenTvAppFirstScreen/FromSmarthubToFS.txt"), HandOff, true);
                return StandInRun.Run(Program, Start + commands + "exit\n", deviceJson);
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
            string dump = Run("dump\n");
            Assert.Contains("ImplNUI.Alloc", StandInRun.LastError);
            Assert.Contains("GUI Start - END", StandInRun.LastError);
            Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*\\*", dump);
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

        // appId=<store id> adds the installed app to home: a new web-app tile in the app layer, saved in the app row.
        [Fact]
        public void AppIdAddsTheAppToHome()
        {
            Run("appcontrol http://tizen.org/appcontrol/operation/default appId=Wx8kT2mQ4r.WeatherNow\nwait 1500\n");
            Assert.Contains("AddComponent : d/webapp@Wx8kT2mQ4r.WeatherNow", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=d/webapp@Wx8kT2mQ4r.WeatherNow to parent=s/app.layer", StandInRun.LastError);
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
