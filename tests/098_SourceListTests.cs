using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.SourceList;
using Xunit;

namespace Tests
{
    public class SourceListTests
    {
        [Fact]
        public void SourceListJsonFillsEveryItemFieldWithNamesStillEscaped()
        {
            var json = "[{\"sourceType\":3,\"editName\":\"HDMI%201\",\"detectedName\":\"Game%20Box\",\"iconPath\":\"/i.png\"," +
                "\"uniqueKey\":\"k1\",\"connectionState\":true,\"powerState\":1,\"mbrActivityIndex\":-2," +
                "\"launcherFocusedIconPath\":\"/f.png\",\"launcherUnfocusedIconPath\":\"/u.png\"},{\"sourceType\":0}]";
            List<SourceItem> list = JsonConvert.DeserializeObject<List<SourceItem>>(json);

            Assert.Equal(2, list.Count);
            SourceItem item = list[0];
            Assert.Equal((3, "HDMI%201", "Game%20Box", "/i.png", "k1"), (item.sourceType, item.editName, item.detectedName, item.iconPath, item.uniqueKey));
            Assert.Equal((true, 1, -2), (item.connectionState, item.powerState, item.mbrActivityIndex));
            Assert.Equal(("/f.png", "/u.png"), (item.launcherFocusedIconPath, item.launcherUnfocusedIconPath));
            Assert.Null(list[1].editName);
        }

        [Fact]
        public void UsbDataJsonFillsItsReadOnlyFields()
        {
            USBData data = JsonConvert.DeserializeObject<USBData>(
                "{\"calledApp\":\"app\",\"deviceType\":\"storage\",\"deviceName\":\"Stick\",\"vendorName\":\"V\",\"devicePath\":\"/dev/sda1\"}");
            Assert.Equal(("app", "storage", "Stick", "V", "/dev/sda1"), (data.calledApp, data.deviceType, data.deviceName, data.vendorName, data.devicePath));
        }
    }
}
