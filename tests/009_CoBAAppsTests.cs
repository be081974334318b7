using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // CoBA's search, notification, apps, internet and advertise tiles (017, 018, 009, 014 and 007's CoBA halves) through
    // CoBA's start, with FirstScreen's sample hand-off and the store server replacement (stubs/StoreServer) on a free port.
    public class CoBAAppsTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        static readonly string[] Written = { "/home/owner/apps_rw/com.quavilor.tv.coba", "/opt/usr/home/owner/share/com.quavilor.tv.coba" };
        const string Start = "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 4000\n";

        static string StoreLog;

        // The keys, each with a short wait, from the bar's left end, the notification tile (the start's focus is the live
        // TV tile, right of the system group; Left stops at the end).
        static string Keys(params string[] keys) =>
            string.Concat(new[] { "Left", "Left", "Left", "Left", "Left" }.Concat(keys).Select(k => $"key {k}\nwait 400\n"));

        static string Right(int times, params string[] then) => Keys(Enumerable.Repeat("Right", times).Concat(then).ToArray());

        // Runs CoBA with the device's state (the store at the server's address; edit changes it) and the store's data
        // (editStore changes it); returns the dumps. With restart (asked for after each start's commands), starts it again
        // on the data it left and returns the restart's dumps. What the run writes goes after it.
        static string Run(string commands, Action<JObject> edit = null, Action<JObject> editStore = null, Func<string> restart = null)
        {
            string program = Path.Combine(StandInRun.RepoRoot, Program);
            string device = Path.GetTempFileName(), data = Path.GetTempFileName();
            bool[] had = Written.Select(Directory.Exists).ToArray();
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            JObject store = JObject.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/StoreServer/store.json")));
            editStore?.Invoke(store);
            File.WriteAllText(data, store.ToString());
            var server = Process.Start(new ProcessStartInfo("python3")
            {
                ArgumentList = { Path.Combine(StandInRun.RepoRoot, "stubs/StoreServer/store_server.py"), "--port", "0", "--data", data },
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            var requests = server.StandardError.ReadToEndAsync();
            try
            {
                string address = server.StandardOutput.ReadLine().Split(' ').Last().Replace("127.0.0.1", "localhost");
                JObject state = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(program), "device.json")).Replace("http://localhost:8701", address));
                edit?.Invoke(state);
                File.WriteAllText(device, state.ToString());
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.Copy(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt"), HandOff, true);
                string output = StandInRun.Run(Program, new Func<string>[] { () => Start + commands, restart ?? (() => ""), () => "exit\n" }, device, new string[0]);
                return restart == null ? output : StandInRun.Run(Program, new Func<string>[] { () => Start, restart, () => "exit\n" }, device, new string[0]);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                StoreLog = requests.Result;
                File.Delete(device);
                File.Delete(data);
                for (int i = 0; i < Written.Length; i++)
                    if (!had[i] && Directory.Exists(Written[i]))
                        Directory.Delete(Written[i], true);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
                else
                    File.Delete(HandOff);
            }
        }

        // Return on the search tile launches the search app, on the notification tile the notification app.
        [Fact]
        public void SearchAndNotificationTilesLaunchTheirApps()
        {
            Run(Keys("Return", "Right", "Right", "Right", "Return"));
            Assert.Contains("launch app=com.quavilor.tv.searchall operation= uri= Title=Search enter_point=firstscreen", StandInRun.LastError);
            Assert.Contains("launch app=com.quavilor.tv.notification-app operation= uri= view=center", StandInRun.LastError);
        }

        // The apps panel holds the store's recommended apps with their downloaded icons; Return on the first launches it
        // through the web-app service, and it turns recent.
        [Fact]
        public void AppsPanelShowsTheStoresRecommendationsAndLaunchesOne()
        {
            string dump = Run(Right(4) + "wait 1500\ndump\nkey Up\nwait 1000\nkey Return\nwait 1500\n");
            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/APPS -> 200", StoreLog);
            Assert.Contains("TextLabel text=\"Recommended Apps\"", dump);
            Assert.Contains("/data/webapp/Wx8kT2mQ4r.WeatherNow/250X250.png\"", dump);
            Assert.Contains("/data/webapp/Gm5pR7sL2v.GameHub/250X250.png\"", dump);
            Assert.Contains("I/WebAppService: launch app=Wx8kT2mQ4r.WeatherNow", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/apps.layer.recent@Wx8kT2mQ4r.WeatherNow to parent=s/apps.recent_layer", StandInRun.LastError);
        }

        // The internet tile's row holds the browser's recent sites (on blank art) and the store's sites; Return on the tile
        // launches the browser, on the row's first site (a recent one) opens it.
        [Fact]
        public void InternetTileShowsTheStoresSitesAndOpensOne()
        {
            string dump = Run(Right(8) + "wait 1500\ndump\nkey Return\nwait 1000\nkey Up\nwait 1000\nkey Return\nwait 1000\n");
            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/BROWSER -> 200", StoreLog);
            Assert.Matches("InternetImageView [^\n]*visible=true\n(.*\n){7}.*TextLabel text=\"Daily Recipes\"", dump);
            Assert.Matches("InternetImageView [^\n]*visible=true\n(.*\n){7}.*TextLabel text=\"City Maps\"", dump);
            Assert.Matches("InternetImageView [^\n]*visible=true\n(.*\n){7}.*TextLabel text=\"Tide Tables\"", dump);
            Assert.Contains("I/WebAppService: launch app=org.tizen.browser", StandInRun.LastError);
            Assert.Contains("launch app=org.tizen.browser operation= uri=https://tides.example.org/ BookmarkLaunch=true", StandInRun.LastError);

            // A start on the data the first left asks with the stored ETag; the store's 304 gives the stored sites.
            dump = Run("", restart: () => StandInRun.AfterLog("recommend@https://maps.example.org/", Right(8) + "wait 1500\ndump\n"));
            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/BROWSER -> 304", StoreLog);
            Assert.Matches("InternetImageView [^\n]*visible=true\n(.*\n){7}.*TextLabel text=\"City Maps\"", dump);
        }

        // The browser's recent sites (their snapshots readable images) carry Remove and Clear All with the plug-in's texts,
        // found where it looks; Clear All asks first, under its own title, and its confirm button clears the list.
        [Fact]
        public void BrowserRecentClearAllAsksAndClears()
        {
            string snapshot = Path.Combine(StandInRun.RepoRoot, "stubs/StoreServer/icons/maps.png");
            string dump = Run(Right(8) + "wait 1500\nkey Up\nwait 1000\nkey Up\nwait 1000\nkey Up\nwait 300\nkey Return\nwait 1000\ndump\n"
                + "key Left\nwait 300\nkey Return\nwait 1500\n", state => state["vconf"]["db/browser_service/browser_recent"] =
                ((string)state["vconf"]["db/browser_service/browser_recent"]).Replace("\"snapshot_data\":\"\"", "\"snapshot_data\":\"" + snapshot + "\""));
            string log = StandInRun.LastError;
            Assert.Contains("TextLabel text=\"Remove\"", dump);
            Assert.Matches("Popup [^\n]*visible=true \\*\n(.*\n){2}\\s*TextLabel text=\"Clear All\"", dump);
            Assert.Contains("RemoveAllData", log);
            Assert.Contains("ImplNUI.RemoveItem ID=org.tizen.browser.layer.recent@1", log);
            Assert.DoesNotContain("TextResourceInternet.resources.dll'", log);
        }

        // A recent app (its icon from the web-app service) carries Delete All and Remove; Remove asks first and its confirm
        // takes the app from the recent row.
        [Fact]
        public void AppsRecentRemoveAsksAndRemoves()
        {
            string icons = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "icons-" + Guid.NewGuid().ToString("N"))).FullName;
            File.Copy(Path.Combine(StandInRun.RepoRoot, "stubs/StoreServer/icons/weather.png"), Path.Combine(icons, "250x250.png"));
            try
            {
                string dump = Run(Right(4) + "wait 1500\nkey Up\nwait 1000\nkey Return\nwait 2000\nkey Up\nwait 1000\nkey Up\nwait 300\nkey Return\n"
                    + "wait 1000\ndump\nkey Left\nwait 300\nkey Return\nwait 1500\n",
                    state => state["webApps"]["Wx8kT2mQ4r.WeatherNow"]["firstscreen_icon_dir"] = icons + "/");
                Assert.Contains("TextLabel text=\"Delete All\"", dump);
                Assert.Matches("Popup [^\n]*visible=true \\*\n(.*\n){2}\\s*TextLabel text=\"Remove\"", dump);
                Assert.Contains("Remove Weather from this list?", dump);
                Assert.Contains("ImplNUI.RemoveItem ID=s/apps.layer.recent@Wx8kT2mQ4r.WeatherNow", StandInRun.LastError);
                Assert.DoesNotContain("TextResourceApps.resources.dll'", StandInRun.LastError);
            }
            finally
            {
                Directory.Delete(icons, true);
            }
        }

        // Add to Home on a recommended app (its tile's menu) puts it on the bar through the apps' shared helper: no second
        // helper starts listening to the configuration.
        [Fact]
        public void AddToHomePutsARecommendedAppOnTheBar()
        {
            Run(Right(4) + "wait 1500\nkey Up\nwait 1000\nkey Right\nwait 400\nkey Up\nwait 1000\nkey Return\nwait 1500\n");
            Assert.Contains("childID:s/apps.layer.recommend@Gm5pR7sL2v.GameHub", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=d/webapp@Gm5pR7sL2v.GameHub to parent=s/app.layer", StandInRun.LastError);
            Assert.Single(Regex.Matches(StandInRun.LastError, "AppsCommon.cs: RegisterConfigChange"));
        }

        // Without a network the store is not asked, and Return on the internet tile shows the network message instead of
        // launching the browser.
        [Fact]
        public void InternetTileWithoutNetworkShowsTheMessage()
        {
            string dump = Run(Right(8, "Return") + "wait 1000\ndump\n",
                state => state["network"]["state"] = "Disconnected");
            Assert.DoesNotContain("accelerator/BROWSER", StoreLog);
            Assert.Matches("Popup [^\n]*visible=true \\*", dump);
            Assert.Contains("The network is not connected. Check the network connection.", dump);
            Assert.DoesNotContain("launch app=org.tizen.browser", StandInRun.LastError);
        }

        // The back end tells the ad tiles the ad agent is ready; with the store's switch on ("AD" in its home
        // configuration) a hide asks the ad agent, whose answer shows the ad tile and its layers; with it off no ad is
        // asked for and no ad tile shows.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AdTileFollowsTheStoresSwitch(bool adsOn)
        {
            string dump = Run("pause\nwait 1000\nresume\nwait 2000\ndump\n", null,
                store => { if (!adsOn) ((JObject)store["/store/firstscreen/v2/home"]["rsp"]).Remove("AD"); });
            string log = StandInRun.LastError;
            Assert.Contains("OnBPIEvent: AdAgentReady", log);
            Assert.Contains("store: GET /store/firstscreen/v2/home -> 200", StoreLog);
            Assert.Equal(adsOn, log.Contains("I/AdAgent: execute {\"param_exec_type\": 0,\"param_reqs_cat\": \"Featured\""));
            Assert.Equal(adsOn, log.Contains("ImplNUI.AddItem entity=s/ads.layer@ADS_PREVIEW11"));
            Assert.Equal(adsOn, dump.Contains("AdsLauncherView name=\"s/ads\""));
        }

        // With no store to ask (no store address) the switch stays unknown: the hide asks the store again, as each check
        // does while unknown, and no ad is asked for.
        [Fact]
        public void AdTileStaysHiddenWhileTheSwitchIsUnknown()
        {
            string dump = Run("pause\nwait 1000\nresume\nwait 2000\ndump\n", state => ((JObject)state["vconf"]).Remove("rtc/db/comss/gpmurl/store"));
            string log = StandInRun.LastError;
            Assert.Contains("OnBPIEvent: AdAgentReady", log);
            string afterHide = log.Substring(log.IndexOf("OnBPIEvent: Hide"));
            Assert.Contains("httpRequest.AdsAvailable: Invalid", afterHide);
            Assert.Contains("UpdateAdsAvailable", afterHide);
            Assert.DoesNotContain("I/AdAgent: execute", log);
            Assert.DoesNotContain("name=\"s/ads\"", dump);
        }

        // A recommended app whose store id would climb out of the program's web-app folder is dropped before any folder
        // or download is made for it; the others are kept.
        [Fact]
        public void RecommendedAppOutsideTheWebAppFolderIsDropped()
        {
            Run("wait 1000\n", null, store => ((JArray)store["/store/firstscreen/v2/accelerator/APPS"]["rsp"]["accelerator"]).Add(
                JObject.Parse(@"{ ""appId"": ""../../escape"", ""title"": ""Escape"", ""icon_r"": ""{store}/icons/maps.png"", ""squareIcon"": ""false"" }")));
            Assert.Contains("invalid storeId: ../../escape", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/apps.layer.recommend@Gm5pR7sL2v.GameHub", StandInRun.LastError);
        }
    }
}
