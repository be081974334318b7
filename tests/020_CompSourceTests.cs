using System;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompSourceTests
    {
        // After the start: the bar's left end (the setting tile); the notification, source and search tiles follow it.
        internal const string LeftEnd = "wait 1500\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 300\n";

        internal const string HandOff = @"[{""appId"":""t1Guide0001.Guide"",""appType"":""web"",""launcherApp"":""true"",""title"":""Guide"",""focusedIcon"":""/tmp/g.png"",""normalIcon"":""/tmp/g.png""}]";

        internal static string DeviceState(string apps, string sources) => @"{
            ""apps"": [ { ""id"": ""t1Guide0001.Guide"", ""package"": ""t1Guide0001"", ""label"": ""Guide"" },
                      { ""id"": ""com.quavilor.tv.notification-app"", ""package"": ""com.quavilor.tv.notification-app"" }" + apps + @" ],
            ""packages"": [ { ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" },
                          { ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" } ],
            ""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
                       ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
                       ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" },
            ""sources"": [" + sources + @"],
            ""webApps"": { ""t1Guide0001.Guide"": { ""tizen_app_id"": ""t1Guide0001.Guide"", ""app_title"": ""Guide"", ""package_name"": ""t1Guide0001"" } } }";

        static string Source(int type, string name, bool connected, string key = "") =>
            $@"{{ ""sourceType"": {type}, ""editName"": """", ""detectedName"": ""{name}"", ""iconPath"": """", ""uniqueKey"": ""{key}"", ""connectionState"": {(connected ? "true" : "false")}, ""powerState"": 1, ""mbrActivityIndex"": -2 }}";

        // The source tile's row lists the connected sources of the source service; choosing a network source switches
        // to it through the service, by its unique key. HDMI 1 unplugged two tiles before the focused one leaves the
        // focus on it, and the focus change names it.
        [Fact]
        public void SourceRowListsConnectedSourcesAndChoosingOneSwitchesTheTvToIt()
        {
            string sources = string.Join(",", Source(0, "", true), Source(13, "Game Console", true), Source(14, "Old Player", false),
                Source(53, "Stick", true, "usb1"), Source(56, "Media Server", true, "uuid:media-1"));
            string output = FirstScreenRun.Run(DeviceState("", sources), HandOff, LeftEnd + "key Right\nkey Right\nwait 300\nkey Up\nwait 300\ndump\n" +
                "key Right\nkey Right\nkey Right\nwait 300\nvconf memory/sysman/hdmi1 0\n", () => StandInRun.AfterLog("Removing s/source.layer.hdmi@HDMI1", "wait 500\nkey Return\nwait 500\n"));

            Assert.Contains("ImplNUI.AddItem entity=s/source to parent=s/system.layer", StandInRun.LastError);
            Assert.DoesNotContain("Can not alloc id : s/source", StandInRun.LastError);
            foreach (string title in new[] { "TV", "Game Console", "Media Server" })
                Assert.Contains($"FSTextLabel text=\"{title}\"", output);
            Assert.DoesNotContain("Old Player", output);
            Assert.Contains("I/SourceService: connect source=56 unique_key=uuid:media-1", StandInRun.LastError);
            Assert.Matches("Removing s/source.layer.hdmi@HDMI1\n(?:(?![^\n]*SetFocused ID:)[^\n]*\n)*[^\n]*SetFocused ID:s/source.layer.dlna@DLNA/uuid:media-1\n", StandInRun.LastError);
        }

        // Up on the media server in the source row opens its menu (Add to home, the plug-in's AddToHomeMenuItem); Return
        // adds the tile to the bar in moving mode, Return puts it down: the app row gets it and the bar shows it.
        [Fact]
        public void AddToHomePutsTheSourceOnTheBar()
        {
            string sources = string.Join(",", Source(0, "", true), Source(13, "Game Console", true), Source(56, "Media Server", true, "uuid:media-1"));
            string output = FirstScreenRun.Run(DeviceState("", sources), HandOff,
                LeftEnd + "key Right\nkey Right\nwait 300\nkey Up\nwait 300\nkey Right\nkey Right\nwait 300\nkey Up\nwait 500\nkey Return\nwait 1500\nkey Return\nwait 1500\ndump\n");

            Assert.Contains("AddToHome requested - ID:s/source.layer.dlna@DLNA/uuid:media-1", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/source.layer.dlna@DLNA/uuid:media-1 to parent=s/app.layer", StandInRun.LastError);
            Assert.Matches("MoveComponent from:(\\d+), to:\\1, id:s/source.layer.dlna@DLNA/uuid:media-1", StandInRun.LastError);
            string bar = output.Substring(output.LastIndexOf("LauncherView.List"));
            Assert.Contains("FSTextLabel text=\"Media Server\"", bar);
        }

        // A receiver on HDMI 1 (device.json's "hdmiCec" "hdmi1": 1) that is also the sound output's device (vconf
        // memory/volume-setting/receiver-device): Return on the setting row's sound output chooses it, which turns it on
        // through the HDMI-CEC service, and Up on its source in the source row opens a menu that offers Anynet+.
        [Fact]
        public void ReceiverIsTurnedOnBySoundOutputAndItsSourceOffersAnynet()
        {
            JObject device = JObject.Parse(DeviceState("", string.Join(",", Source(0, "", true), Source(13, "AV Receiver", true))));
            device["hdmiCec"] = new JObject { ["hdmi1"] = 1 };
            device["vconf"]["memory/volume-setting/receiver-device"] = "0\nAV Receiver\nR-100";
            string output = FirstScreenRun.Run(device.ToString(), HandOff, LeftEnd + "key Right\nwait 1000\nkey Up\nwait 500\nkey Right\nkey Right\nwait 300\nkey Return\n",
                () => StandInRun.AfterLog("I/HdmiCec: receiver on", "key Down\nwait 300\nkey Right\nwait 300\nkey Up\nwait 300\nkey Right\nwait 300\nkey Up\ndump\n"));

            Assert.Matches("(?s)I/HdmiCec: receiver on\n.*I/SoundManager: speaker=2", StandInRun.LastError);
            Assert.Matches("AcceleratorMenu (?:[^\n]*\n)*? *FSTextLabel text=\"Anynet\\+ \\(HDMI-CEC\\)\"", output);
        }

        // The name and icon a source change hands on (to the TV viewer, the edit menu) are the table's full paths, once.
        [Fact]
        public void SourceResourceWithFullPathIsTheTablesPathOnce()
        {
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, "HDMI1", out var info);
            Assert.Equal(ResourceSource.BasePath() + "Resource/source/accelerator/default/r_icon_device_l_hdmi1.png", info.Item2);
        }

        // A network source is switched to by its unique key, so one without is refused; a type no strategy takes is too.
        [Theory]
        [InlineData(ESourceType.DLNA, "Invalid Request")]
        [InlineData(ESourceType.PLAYBACK, "Invalid Source Type")]
        public void SourceChangeRefusesANetworkSourceWithoutKeyAndAnUnknownType(ESourceType type, string message)
        {
            var e = Assert.Throws<Exception>(() => SourceChangeContext.ChangeSource(new SourceInfo { SourceType = type }));
            Assert.Equal(message, e.Message);
        }
    }
}
