using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components.Apps;
using Tizen.Tv.App.FirstScreen.Components.Internet;
using Tizen.TV.DownloadableApplications;
using Xunit;
using BPI = Tizen.Tv.App.FirstScreen.Presentation.BPI;

namespace Tests
{
    // The apps tile (CompApps) and the internet tile (CompInternet) through the program, with the store server
    // replacement answering the recommendations. Shares the components' collection: the hand-off file is one.
    [Collection("FirstScreen components")]
    public class AppsAndInternetStartTests
    {
        // The device: agreed terms, the store's domain and access token, the browser's history (the user "" of a TV
        // nobody signed in to, and another user's), Weather and the browser installed; network as given.
        static string DeviceState(string network) => @"{
            ""apps"": [ { ""id"": ""Wx8kT2mQ4r.WeatherNow"", ""package"": ""Wx8kT2mQ4r"" },
                      { ""id"": ""org.tizen.browser"", ""package"": ""org.tizen.browser"" },
                      { ""id"": ""com.quavilor.tv.store"", ""package"": ""com.quavilor.tv.store"" } ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"",
                       ""rtc/db/comss/gpmurl/store"": ""{store}"", ""db/comss/atoken"": ""token"",
                       ""db/first_screen/preview_server_addr"": ""{store}"",
                       ""db/browser_service/browser_recent"": ""{\""historyOfUsers\"":[{\""userId\"":\""\"",\""items\"":[{\""counter\"":1,\""date\"":\""d\"",\""id\"":\""1\"",\""snapshot_data\"":\""\"",\""title\"":\""Tides\"",\""url\"":\""https://tides.example.org/\""}]},{\""userId\"":\""other\"",\""items\"":[{\""counter\"":1,\""date\"":\""d\"",\""id\"":\""9\"",\""snapshot_data\"":\""\"",\""title\"":\""Mail\"",\""url\"":\""https://mail.example.org/\""}]}]}"" },
            " + network + @"
            ""webApps"": { ""Wx8kT2mQ4r.WeatherNow"": { ""tizen_app_id"": ""Wx8kT2mQ4r.WeatherNow"", ""app_title"": ""Weather"", ""package_name"": ""Wx8kT2mQ4r"" },
                         ""org.tizen.browser"": { ""tizen_app_id"": ""org.tizen.browser"", ""app_title"": ""Internet"", ""package_name"": ""org.tizen.browser"" } } }";

        const string Connected = @"""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },";

        // The bar's one app: the browser.
        const string HandOff = @"[{""appId"":""org.tizen.browser"",""appType"":""native"",""launcherApp"":""true"",""title"":""Internet"",""focusedIcon"":""/tmp/i.png"",""normalIcon"":""/tmp/i.png""}]";

        // From the system tiles to the bar's last tile, the browser, once the bar is loaded (the waits allow for a busy machine).
        const string ToTheBar = "wait 6000\nkey Right\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Right\n";

        static void Added(string entity, string parent) =>
            Assert.Contains($"ImplNUI.AddItem entity={entity} to parent={parent}", FirstScreenRun.Log);

        // The apps panel holds the store's recommended apps (dumped once an icon is downloaded); Return on the first
        // launches it, and it turns recent.
        [Fact]
        public void AppsPanelShowsTheStoresRecommendationsAndLaunchesOne()
        {
            string output = FirstScreenRun.Run(DeviceState(Connected), HandOff,
                "",
                () => StandInRun.AfterLog("FocusChange tile=s/source focused=True", "wait 500\nkey Right\nkey Right\n")
                    + StandInRun.AfterLog("entity=s/apps.layer.recommend@Gm5pR7sL2v.GameHub")
                    + StandInRun.AfterLog("/250X250.png, DownloadComplete", "wait 1000\ndump\nkey Up\nwait 1000\nkey Return\nwait 3000\n"));

            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/APPS -> 200", FirstScreenRun.StoreLog);
            Added("s/apps", "s/system.layer");
            Added("s/apps.layer.recommend@Wx8kT2mQ4r.WeatherNow", "s/apps.recommend_layer");
            Added("s/apps.layer.recommend@Gm5pR7sL2v.GameHub", "s/apps.recommend_layer");
            Assert.Matches("url=\"[^\"]*/data/webapp/(Wx8kT2mQ4r.WeatherNow|Gm5pR7sL2v.GameHub)/250X250.png\"", output);
            Assert.Contains("I/WebAppService: launch app=Wx8kT2mQ4r.WeatherNow", FirstScreenRun.Log);
            Added("s/apps.layer.recent@Wx8kT2mQ4r.WeatherNow", "s/apps.recent_layer");
        }

        // The internet tile shows the history of the user signed in (none: "") and the store's sites; Return
        // launches the browser.
        [Fact]
        public void InternetTileShowsRecentSitesAndRecommendationsAndLaunchesTheBrowser()
        {
            string output = FirstScreenRun.Run(DeviceState(Connected), HandOff, ToTheBar + "wait 4000\ndump\nkey Return\nwait 1000\n");

            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/BROWSER -> 200", FirstScreenRun.StoreLog);
            Added("org.tizen.browser", "s/app.layer");
            Added("org.tizen.browser.layer.recent@1", "org.tizen.browser.recent_layer");
            Assert.DoesNotContain("entity=org.tizen.browser.layer.recent@9", FirstScreenRun.Log);
            Added("org.tizen.browser.layer.recommend@https://recipes.example.org/", "org.tizen.browser.recommend_layer");
            Added("org.tizen.browser.layer.recommend@https://maps.example.org/", "org.tizen.browser.recommend_layer");
            Assert.Single(Regex.Matches(FirstScreenRun.Log, "ImplNUI.AddItem entity=org.tizen.browser.recommend_layer "));
            foreach (string title in new[] { "Tides", "Daily Recipes", "City Maps" })
            {
                Assert.Matches("InternetImageView [^\n]*visible=true\n(.*\n){5}.*FSTextLabel text=\"" + title + "\"", output);
                Assert.Single(Regex.Matches(output, "FSTextLabel text=\"" + title + "\""));
            }
            Assert.Contains("I/WebAppService: launch app=org.tizen.browser", FirstScreenRun.Log);

            // The tile's queued preview update may reload it between the adds of its layers (a race): more starts,
            // each adding the recommended layer once.
            for (int i = 0; i < 3; i++)
            {
                FirstScreenRun.Run(DeviceState(Connected), HandOff, "", () => StandInRun.AfterLog("entity=org.tizen.browser.layer.recommend@https://maps.example.org/"));
                Assert.Single(Regex.Matches(FirstScreenRun.Log, "ImplNUI.AddItem entity=org.tizen.browser.recommend_layer "));
            }

            // A start on the data the first left asks with the stored ETag; the store's 304 gives the stored sites.
            const string Maps = "entity=org.tizen.browser.layer.recommend@https://maps.example.org/";
            FirstScreenRun.RunAndRestart(DeviceState(Connected), HandOff, () => StandInRun.AfterLog(Maps), DeviceState(Connected), () => StandInRun.AfterLog(Maps));
            Assert.Contains("store: GET /store/firstscreen/v2/accelerator/BROWSER -> 304", FirstScreenRun.StoreLog);
            Added("org.tizen.browser.layer.recommend@https://maps.example.org/", "org.tizen.browser.recommend_layer");
        }

        // With no network the store is not asked, and Return on the internet tile shows the network message instead
        // of launching the browser.
        [Fact]
        public void WithoutNetworkTheStoreIsNotAskedAndTheBrowserNotLaunched()
        {
            string output = FirstScreenRun.Run(DeviceState(""), HandOff, ToTheBar + "wait 2000\nkey Return\nwait 1000\ndump\n");

            Assert.DoesNotContain("/store/", FirstScreenRun.StoreLog);
            Assert.Contains("Network connect fail", FirstScreenRun.Log);
            Assert.DoesNotContain("launch app=org.tizen.browser", FirstScreenRun.Log);
            Assert.Matches("Popup [^\n]*visible=true \\*\n.*\n.*\n.*text=\"Error\"", output);
            Assert.Contains("The network is not connected.", output);
        }
    }

    // The rules the two tiles' rows rest on, on the components' process-wide state.
    [Collection("FirstScreen components")]
    public class AppsAndInternetRuleTests
    {
        static ConfigAdapter Config => ConfigAdapter.GetInstance();

        // A store request is built only once the terms are agreed; it goes to the store's domain the device holds,
        // with the device's access token.
        [Fact]
        public void StoreRequestNeedsTheAgreementAndTakesTheDevicesDomainAndToken()
        {
            Config.GetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, out int agreed);
            try
            {
                Config.SetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, 0);
                Assert.False(InternetRecommendManager.GetInstance().GetHttpRequestData("/store/firstscreen/v2/accelerator/", "BROWSER", out var none));
                Assert.Null(none);

                Config.SetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, 1);
                Assert.True(InternetRecommendManager.GetInstance().GetHttpRequestData("/store/firstscreen/v2/accelerator/", "BROWSER", out var request));
                string domain = Tizen.TV.System.Vconf.GetString("rtc/db/comss/gpmurl/store");
                Assert.Equal(domain, request.domain);
                Assert.Equal(domain.Replace("http://", ""), request.host);
                Assert.Equal(Tizen.TV.System.Vconf.GetString("db/comss/atoken"), request.atoken);
            }
            finally
            {
                Config.SetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, agreed);
            }
        }

        // The internet tile's recent row comes only with a preview server address.
        [Fact]
        public void RecentRowOnlyWithAPreviewServer()
        {
            Config.GetConfigStr(ConfigAdapter.EStrKey.PreviewServerAddr, out string address);
            try
            {
                Config.SetConfigStr(ConfigAdapter.EStrKey.PreviewServerAddr, "");
                Assert.True(new CompInternetList().GetItems(out string[] only));
                Assert.Equal(new[] { CompInternetRecommendLayer.CLASS_ID }, only);

                Config.SetConfigStr(ConfigAdapter.EStrKey.PreviewServerAddr, "http://preview");
                Assert.True(new CompInternetList().GetItems(out string[] both));
                Assert.Equal(new[] { CompInternetRecentLayer.CLASS_ID, CompInternetRecommendLayer.CLASS_ID }, both);
            }
            finally
            {
                Config.SetConfigStr(ConfigAdapter.EStrKey.PreviewServerAddr, address);
            }
        }

        // A site removed from the recent row stays out while the browser's history holds the same visit; a later
        // visit (another date) brings it back.
        [Fact]
        public void RemovedSiteStaysOutUntilVisitedAgain()
        {
            static string History(string date) =>
                "{\"historyOfUsers\":[{\"userId\":\"\",\"items\":[{\"counter\":1,\"date\":\"" + date + "\",\"id\":\"7\",\"snapshot_data\":\"\",\"title\":\"T\",\"url\":\"u\"}," +
                "{\"counter\":1,\"date\":\"d\",\"id\":\"8\",\"snapshot_data\":\"\",\"title\":\"U\",\"url\":\"v\"}]}]}";
            Config.GetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, out string history);
            try
            {
                Config.SetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, History("d1"));
                Assert.Equal(new[] { "org.tizen.browser.layer.recent@7", "org.tizen.browser.layer.recent@8" }, InternetRecentManager.Instance.GetInternetRecentID());

                InternetRecentManager.Instance.RemoveData("7");
                Assert.Equal(new[] { "org.tizen.browser.layer.recent@8" }, InternetRecentManager.Instance.GetInternetRecentID());

                Config.SetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, History("d2"));
                Assert.Contains("org.tizen.browser.layer.recent@7", InternetRecentManager.Instance.GetInternetRecentID());
            }
            finally
            {
                Config.SetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, history);
            }
        }

        // A store answer that does not parse, or holds no list of sites, keeps the sites of the last good answer.
        [Fact]
        public void BadStoreAnswerKeepsTheLastSites()
        {
            var manager = InternetRecommendManager.GetInstance();
            var parse = typeof(InternetRecommendManager).GetMethod("ParseJson", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            try
            {
                parse.Invoke(manager, new object[] { "{\"rsp\":{\"accelerator\":[{\"title\":\"Maps\",\"url\":\"https://maps.example.org/\"}]}}" });
                foreach (string bad in new[] { "{\"rsp\":", "{\"rsp\":{}}", "{\"rsp\":{\"accelerator\":{}}}" })
                {
                    parse.Invoke(manager, new object[] { bad });
                    Assert.Equal(new[] { "org.tizen.browser.layer.recommend@https://maps.example.org/" }, manager.GetInternetRecommendID());
                }
            }
            finally
            {
                parse.Invoke(manager, new object[] { "{\"rsp\":{\"accelerator\":[]}}" });
            }
        }

        // Runs check with the dummy back end, putting the previous one back after.
        static void WithDummyBackEnd(System.Action check)
        {
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previous = backEnd.GetValue(null);
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                check();
            }
            finally
            {
                backEnd.SetValue(null, previous);
            }
        }

        // Add to Home on a tile goes through the apps' shared helper: a use-mode change after it refreshes the apps row
        // once.
        [Fact]
        public void AddToHomeLeavesOneHelperListening()
        {
            var recent = Singleton<AppsRecentManager>.GetInstance();
            Singleton<AppsCommon>.GetInstance();
            Config.GetConfigInt(ConfigAdapter.EIntKey.UseMode, out int mode);
            int refreshes = 0;
            AppsRecentManager.ChangRecentDataHandler count = () => refreshes++;
            WithDummyBackEnd(() =>
            {
                recent.RegisterEventHandler(EAppsType.AppsLayerUpdate, count);
                try
                {
                    new AddToHomeMenuItem(CompAppsRecommend.CLASS_ID + "@none").OnSelected();
                    Config.SetConfigInt(ConfigAdapter.EIntKey.UseMode, mode + 1);
                    Assert.Equal(1, refreshes);
                }
                finally
                {
                    recent.UnRegisterEventHandler(EAppsType.AppsLayerUpdate, count);
                    Config.SetConfigInt(ConfigAdapter.EIntKey.UseMode, mode);
                }
            });
        }

        // A recommended app's tile that has left its row no longer redraws on its app's updates.
        [Fact]
        public void ExitedRecommendedTileHearsNoMoreUpdates()
        {
            WithDummyBackEnd(() =>
            {
                var tile = new CompAppsRecommend(null, "exited.App");
                tile.RemoveChildAll();
                tile.CurrentElement.UIJson = "shown";
                Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo("exited.App");
                Assert.Equal("shown", tile.CurrentElement.UIJson);
            });
        }

        // The internet tile that has left the bar no longer redraws when the browser's lock changes.
        [Fact]
        public void ExitedInternetTileHearsNoMoreLockChanges()
        {
            const string Changed = "memory/was/app_change";
            Tizen.TV.System.Vconf.GetInt(Changed, out int changed);
            var db = new AppDB();
            WithDummyBackEnd(() =>
            {
                var tile = new CompInternet(null, "");
                tile.RemoveChildAll();
                tile.CurrentElement.UIJson = "shown";
                try
                {
                    db.SetAppLock(CompInternet.CLASS_ID, AppLock.LOCK);
                    Tizen.TV.System.Vconf.SetInt(Changed, changed + 1);
                    Assert.Equal("shown", tile.CurrentElement.UIJson);
                }
                finally
                {
                    db.SetAppLock(CompInternet.CLASS_ID, AppLock.UNLOCK);
                    Tizen.TV.System.Vconf.SetInt(Changed, changed);
                }
            });
        }

        // The recent row keeps the three latest apps: a fourth hides the oldest, and opening a recent app again
        // moves it last without hiding another.
        [Fact]
        public void RecentKeepsTheThreeLatestAndAReopenedAppHidesNone()
        {
            var recent = Singleton<AppsRecentManager>.GetInstance();
            recent.GetItems().Clear();
            recent.RecentClearAll();
            foreach (string id in new[] { "a", "b", "c" })
                recent.RecentAddItem(new AppsData { storeId = id, visible = true });
            recent.RecentAddItem(new AppsData { storeId = "a", visible = true });
            Assert.Equal(new[] { "b", "c", "a" }, recent.GetItems().Where(d => d.visible).Select(d => d.storeId));

            recent.RecentAddItem(new AppsData { storeId = "d", visible = true });
            Assert.Equal(new[] { "c", "a", "d" }, recent.GetItems().Where(d => d.visible).Select(d => d.storeId));
            recent.GetItems().Clear();
            recent.RecentClearAll();
        }
    }
}
