using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;
using Xunit;
using Advertise = Tizen.Tv.App.CoBA.Components.Advertise;
using Notification = Tizen.Tv.App.CoBA.Components.Notification;
using Search = Tizen.Tv.App.CoBA.Components.Search;

namespace Tests
{
    // CoBA's plug-in resources (045, 056 and 057's CoBA halves) with their English texts, as the plug-ins' elements call them.
    public class CoBAPluginResourceTests
    {
        static readonly object started = Start();

        // The logger starts as in the core's tests: after the platform, which finds the device libraries its threads use.
        static object Start()
        {
            Assert.NotNull(Tizen.Applications.PackageManager.GetPackage("com.quavilor.tv.coba"));
            FSEventManager.Initialize(); // first, as the start does: the logger's watchdog thread posts to it
            FSLogger.Initialize("com.quavilor.tv.coba", "CoBA");
            return new object();
        }

        public CoBAPluginResourceTests()
        {
            Assert.NotNull(started);
        }

        // The notification tile takes its title from its texts and its icons under the package's path; the badge shows
        // the count up to 99 and is left out without one.
        [Theory]
        [InlineData(0, null)]
        [InlineData(150, 99)]
        public void NotificationTileTitleIconsAndBadge(int count, int? badge)
        {
            JObject tile = JObject.Parse(Notification.ResourceNotification.SystemLayer(0, count, "/pkg/shared/res/"));
            Assert.Equal("Notification", (string)tile["title"]);
            Assert.Equal("/pkg/shared/res/Resource/notification/eden_lt_icon_notification_f.png", (string)tile["focused_icon"]);
            Assert.Equal(badge, (int?)tile["extension"]?["badge_number"]);
        }

        // Each empty search screen (offline, a country with channel search, any other) says its own text; the menus'
        // texts are those their names say.
        [Fact]
        public void SearchEmptyScreensAndMenuTexts()
        {
            Assert.Equal("Not connected to the Internet. This feature needs an Internet connection.",
                (string)JObject.Parse(Search.ResourceSearch.Data(Search.ResourceSearch.EmptyType.NetworkDisable))["title"]);
            Assert.Equal("Search for TV programmes, TV channels and applications.",
                (string)JObject.Parse(Search.ResourceSearch.Data(Search.ResourceSearch.EmptyType.EmptyCountrySupportChannelSearch))["title"]);
            Assert.Equal("Search for titles, apps, videos and web addresses.",
                (string)JObject.Parse(Search.ResourceSearch.Data(Search.ResourceSearch.EmptyType.EmptyCountryOther))["title"]);
            Assert.Equal("Delete All", Search.ResourceSearch.Text(Search.ResourceSearch.TextType.ClearAll));
            Assert.Equal("Remove {0} from this list?", Search.ResourceSearch.Text(Search.ResourceSearch.TextType.RemoveMessage));
        }

        // An ad layer without a title falls back to "AD"; the layer form refuses any other type.
        [Fact]
        public void AdvertiseLayerTitleFallsBackAndOtherTypesAreRefused()
        {
            Assert.Equal("AD", (string)JObject.Parse(Advertise.ResourceAdvertise.Data(Advertise.ResourceAdvertise.Type.Layer, null))["title"]);
            Assert.Equal("Autumn films", (string)JObject.Parse(Advertise.ResourceAdvertise.Data(Advertise.ResourceAdvertise.Type.Layer, "Autumn films"))["title"]);
            Assert.Equal("", Advertise.ResourceAdvertise.Data(Advertise.ResourceAdvertise.Type.Launcher, "x"));
        }
    }
}
