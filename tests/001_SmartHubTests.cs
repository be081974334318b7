using System.IO;
using Xunit;

namespace Tests
{
    // The bar's first layout from the smart hub (001's AppLayerCache and MakeYourSmarthub) and an app's install
    // progress on its tile (001's AppSyncManager and WebAppElement), from the default device state.
    [Collection("FirstScreen components")]
    public class SmartHubTests
    {
        const string Assist = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";

        static string Device => File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")).Replace("http://localhost:8701", "{store}");

        static string SampleHandOff => File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt"));

        // With an empty hand-off and no assist file, Make Your Smart Hub asks the store for the launcher list, writes
        // the hand-off and says "done": the bar then holds the store's apps and the browser.
        [Fact]
        public void EmptyHandOffIsMadeFromTheStoresLauncherList()
        {
            string output = FirstScreenRun.Run(Device, "", "wait 3000\ndump\n");

            Assert.Contains("store: GET /store/firstscreen/v2/home -> 200", FirstScreenRun.StoreLog);
            Assert.Contains("OnComplete:True", FirstScreenRun.Log);
            foreach (string tile in new[] { "d/webapp@Wx8kT2mQ4r.WeatherNow", "d/webapp@Mp3sA9kQ1z.Maps", "org.tizen.browser" })
                Assert.Contains($"WebAppLauncherView name=\"{tile}\"", output);
        }

        // An empty hand-off falls back to the assist file, and the store is not asked.
        [Fact]
        public void EmptyHandOffFallsBackToTheAssistFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Assist));
            File.WriteAllText(Assist, SampleHandOff);
            try
            {
                string output = FirstScreenRun.Run(Device, "", "wait 1500\ndump\n");

                Assert.DoesNotContain("/store/firstscreen/v2/home", FirstScreenRun.StoreLog);
                Assert.Contains("WebAppLauncherView name=\"d/webapp@vUf39tzQ3s.UniversalGuide\"", output);
            }
            finally
            {
                File.Delete(Assist);
            }
        }

        // A hand-off the smart hub left broken (cut short) keeps the row the earlier import stored: a restart on it
        // (past the first start's clean-up) still shows that import's apps.
        [Fact]
        public void BrokenHandOffKeepsTheStoredRow()
        {
            string output = FirstScreenRun.RunAndRestart(Device, SampleHandOff, () =>
            {
                StandInRun.WaitForLog("LoadSmartHub START", "SetAppList Size:");
                File.WriteAllText(HandOff, SampleHandOff.Substring(0, SampleHandOff.Length / 2));
                return "";
            }, Device.Replace("\"db/volt/make_your_smarthub\": \"done\",", "\"db/volt/make_your_smarthub\": \"done\", \"db/first_screen/app_layer_init\": 1,"),
                () => StandInRun.AfterLog("LoadSmartHub START", "wait 1500\ndump\n"));

            Assert.Contains("WebAppLauncherView name=\"d/webapp@vUf39tzQ3s.UniversalGuide\"", output);
        }

        // News is in the web-app service's list but not installed: the sync downloads and installs it, and its tile
        // takes each step (dimmed with the progress circle while downloading) until the install completes.
        [Fact]
        public void SyncProgressShowsOnTheTile()
        {
            string device = Device.Replace("\"webApps\": {", "\"webApps\": {\n    \"Qk2mT8wZp1.NewsDaily\": { \"tizen_app_id\": \"Qk2mT8wZp1.NewsDaily\", \"app_title\": \"News\", \"package_name\": \"Qk2mT8wZp1\", \"install_state\": 0 },");
            string output = FirstScreenRun.Run(device, SampleHandOff, "wait 10000\ndump\n");

            string log = FirstScreenRun.Log;
            Assert.Contains("\"stored_id\":\"Qk2mT8wZp1.NewsDaily\"", log);
            Assert.Contains("\"dim\":true,\"percent\":50,\"progress_image\":\"Resource/progressBar/circle_progress_10.png\"", log);
            Assert.Contains("ImplNUI.UpdateItem curr=d/webapp@Qk2mT8wZp1.NewsDaily", log);
            Assert.Contains("InstallComplete : Qk2mT8wZp1.NewsDaily", log);
            Assert.Contains("Resource/progressBar/circle_progress_20.png", output);
        }
    }
}
