using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.Notification;
using Xunit;

namespace Tests
{
    public class ResourceNotificationTests
    {
        // The badge shows the count up to 99 and is left out without one; high contrast takes its own unfocused icon.
        [Theory]
        [InlineData(0, 0, null, "eden_lt_icon_notification.png")]
        [InlineData(0, 42, 42, "eden_lt_icon_notification.png")]
        [InlineData(1, 150, 99, "eden_lt_icon_notification_hc.png")]
        public void BadgeIsCappedAt99AndHighContrastTakesItsIcon(int highContrast, int count, int? badge, string icon)
        {
            JObject tile = JObject.Parse(ResourceNotification.SystemLayer(highContrast, count));
            Assert.Equal("Resource/notification/" + icon, (string)tile["unfocused_icon"]);
            Assert.Equal(badge, (int?)tile["extension"]?["badge_number"]);
        }
    }
}
