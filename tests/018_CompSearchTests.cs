using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.Search;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompSearchTests
    {
        // The search tile opens the search app, telling it that the home screen launched it.
        [Fact]
        public void ReturnOnTheSearchTileLaunchesTheSearchApp()
        {
            FirstScreenRun.Run(CompSourceTests.DeviceState(
                @", { ""id"": ""com.quavilor.tv.searchall"", ""package"": ""com.quavilor.tv.searchall"", ""label"": ""Search"" }", ""),
                CompSourceTests.HandOff, CompSourceTests.LeftEnd + "key Right\nkey Right\nkey Right\nwait 300\nkey Return\nwait 500\n");

            Assert.Contains("ImplNUI.AddItem entity=s/search to parent=s/system.layer", StandInRun.LastError);
            Assert.Matches("I/AppManager: .*launch app=com.quavilor.tv.searchall .*enter_point=firstscreen", StandInRun.LastError);
        }

        // A recent search shows its name, else its title; a web result always takes the browser icon, a result without
        // poster the TV icon for channels and programmes and the video-app icon for the rest.
        [Theory]
        [InlineData("web", "http://p/x.png", "Name", "Title", "Name", "Resource/search/org.tizen.browser_accelerator_apps.png")]
        [InlineData("epg", " ", "", "Title", "Title", "Resource/search/search_default_tv.png")]
        [InlineData("vod", null, null, "Title", "Title", "Resource/search/search_default_video_app.png")]
        [InlineData("vod", "http://p/y.png", "Name", null, "Name", "http://p/y.png")]
        public void RecentSearchTakesNameOrTitleAndAnIconByType(string type, string poster, string name, string title, string shownTitle, string icon)
        {
            var data = new ResourceSearch.PreviewData { type = type, poster = poster, name = name, title = title };
            JObject tile = JObject.Parse(ResourceSearch.Data(ResourceSearch.EUIType.RecentPreview, data));
            Assert.Equal("ImageTextPreview", (string)tile["type"]);
            Assert.Equal(shownTitle, (string)tile["title"]);
            Assert.Equal(icon, (string)tile["focused_icon"]);
        }
    }
}
