using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.Ads;
using Xunit;
using static Tizen.Tv.App.FirstScreen.Components.Ads.ResourceAds;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompAdsTests
    {
        // With the store's home configuration holding "AD", the next show asks the ad service (the stand-in answers
        // device.json's ads): the tile shows its launcher ad and the ads layer is built with one layer per preview.
        [Fact]
        public void AdsTileFollowsTheStoreSwitchAndShowsTheAdServiceAnswer()
        {
            string output = FirstScreenRun.Run(PlugInDevice.State(d => d["vconf"]["rtc/db/comss/gpmurl/store"] = "{store}"), "[]",
                "pause\nwait 1000\nresume\nwait 1500\ndump\n");

            Assert.Contains("store: GET /store/firstscreen/v2/home -> 200", FirstScreenRun.StoreLog);
            Assert.Contains("I/AdAgent: execute {\"param_exec_type\": 0,\"param_reqs_cat\": \"Featured\"", StandInRun.LastError);
            Assert.Contains("I/AdAgent: execute {\"param_exec_type\": 2,\"param_click_id\": -1,\"param_reqs_adid\": \"7001\"}", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/ads.layer@ADS_PREVIEW11", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/ads.layer.preview@ADS_PREVIEW12", StandInRun.LastError);
            Assert.Contains("AdsLauncherView name=\"s/ads\"", output);
        }

        // The ads tile asks the ad service only after the store's home configuration has switched ads on: with no
        // store set to answer, each show finds the switch unknown, asks the store again and keeps the tile hidden.
        [Fact]
        public void AdsTileStaysHiddenWhileTheStoreHasNotSwitchedAdsOn()
        {
            string output = FirstScreenRun.Run(PlugInDevice.State(d => d["vconf"].AsObject().Remove("rtc/db/comss/gpmurl/store")), "[]",
                "pause\nwait 500\nresume\nwait 1500\ndump\n");

            Assert.Contains("ImplNUI.AddItem entity=s/ads to parent=s/system.layer", StandInRun.LastError);
            Assert.Equal(2, StandInRun.LastError.Split("ReqeustAdsData failed make visible as false").Length - 1);
            Assert.Contains("GetHttpRequestData", StandInRun.LastError.Substring(StandInRun.LastError.IndexOf("GUI Hide")));
            Assert.DoesNotContain("I/AdAgent: execute", StandInRun.LastError);
            Assert.DoesNotContain("name=\"s/ads", output);
        }

        // The service's answer: only the first launcher ad counts, and its ad id goes to every preview; previews
        // that repeat a click id and image are dropped; app previews take their video from "playvideourl".
        [Fact]
        public void CacheTakesTheFirstLauncherAdAndDropsRepeatedPreviews()
        {
            var cache = new AdsDataCache();
            cache.Update(JObject.Parse(@"{
                ""ad_list"": [ { ""adid"": ""A1"", ""imageurl"": ""l.png"" }, { ""adid"": ""A2"" } ],
                ""fs_accelerator_list"": [ { ""categorytitle"": ""Films"", ""items"": [ { ""clickid"": ""1"", ""imageurl"": ""p.png"" },
                    { ""clickid"": ""1"", ""imageurl"": ""p.png"" } ] }, { ""categorytitle"": ""None"" },
                    { ""categorytitle"": ""Shows"", ""items"": [ { ""clickid"": ""2"", ""imageurl"": ""q.png"", ""videourl"": ""v.mp4"" } ] } ],
                ""apps_accelerator_list"": [ { ""adid"": ""B1"", ""clickid"": ""3"", ""videourl"": ""x.mp4"", ""playvideourl"": ""y.mp4"" } ] }"));

            var launcher = cache.AdsDataListByType(EAdsType.AdsLauncher);
            Assert.Equal("A1", Assert.Single(launcher).adId);
            var previews = cache.AdsDataListByType(EAdsType.AdsPreview);
            Assert.Equal(new[] { ("A1", "1", "Films", 0, (string)null), ("A1", "2", "Shows", 2, "v.mp4") },
                previews.Select(p => (p.adId, p.clickId, p.adText, p.index, p.playVideoUrl)));
            Assert.Equal("y.mp4", Assert.Single(cache.AdsDataListByType(EAdsType.AppsAdsPreview)).playVideoUrl);
            Assert.Same(previews[1], cache.AdsDataById("ADS_PREVIEW2q.png"));
        }

        // The tile's icon is the play image unless that is missing or the text "null"; the launcher's title is the
        // fixed label with the ad's text beside it; a layer without a title takes the fixed one.
        [Fact]
        public void IconFallsBackToTheImageAndTitlesToTheFixedLabels()
        {
            JObject launcher = JObject.Parse(Data(new InputData { type = EType.Launcher, imageUrl = "i.png", playImageUrl = "null" }));
            JObject preview = JObject.Parse(Data(new InputData { type = EType.Preview, title = "Films", imageUrl = "i.png", playImageUrl = "p.png" }));
            Assert.Equal(("AdsLauncher", "i.png", ""), ((string)launcher["type"], (string)launcher["focused_icon"], (string)launcher["extension"]["displayText"]));
            Assert.False(string.IsNullOrEmpty((string)launcher["title"]));
            Assert.Equal(("AdsPreview", "p.png", "Films"), ((string)preview["type"], (string)preview["focused_icon"], (string)preview["title"]));
            Assert.Equal("", Data(EType.Preview, "Films"));
            Assert.Equal((string)JObject.Parse(Data(EType.Layer, null))["title"], (string)JObject.Parse(Data(EType.Layer, ""))["title"]);
        }
    }
}
