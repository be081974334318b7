using Xunit;

namespace Tests
{
    public class LaunchBridgeTests
    {
        const string Bridge = "com.quavilor.tv.safLaunchBridge/bin/Debug/net10.0/com.quavilor.tv.safLaunchBridge.dll";
        const string Default = "http://tizen.org/appcontrol/operation/default";
        const string Login = "wait 1000\nappcontrol " + Default + " popup_detail=LOGIN title=Sign_in desc=Sign_in_to_watch button1=Later button2=Sign_in\n";

        // A preview's payload: its "values" is the JSON text of the fields the bridge reads.
        static string PayLoad(string values) => "PayLoad={\"values\":\"" + values.Replace("\"", "\\\"") + "\"}";

        [Fact]
        public void LoginPopupShowsTwoButtonsAndReturnSendsTheFocusedButtonToTheBrowser()
        {
            string output = StandInRun.Run(Bridge, Login + "dump\nkey Right\nkey Return\nwait 300\nexit\n");

            Assert.Contains("TextLabel name=\"button text\" text=\"Later\"", output);
            Assert.Contains("TextLabel name=\"button text\" text=\"Sign_in\"", output);
            Assert.Contains("TextLabel text=\"Sign_in_to_watch\"", output);
            Assert.Contains("\"module\":\"LaunchHelper\",\"popup\":\"LOGIN\",\"button\":2}", StandInRun.LastError);
        }

        [Fact]
        public void BackSendsReturnToTheBrowserAndEnds()
        {
            StandInRun.Run(Bridge, Login + "key XF86Back\nwait 300\nexit\n");

            Assert.Contains("\"module\": \"LaunchHelper\",\"popup\": \"RETURN\"}", StandInRun.LastError);
            Assert.Contains("ExitProgram", StandInRun.LastError);
        }

        [Fact]
        public void PreviewDeepLinkLaunchesTheBrowseAppWithItsValue()
        {
            StandInRun.Run(Bridge, "wait 1500\nexit\n", null, Default,
                PayLoad("{\"DeepLink_Type\":\"Detail\",\"Value\":\"movie-42\",\"content_rating\":\"\"}"));

            Assert.Contains("launch app=com.quavilor.tv.UniversalBrowse operation= uri= DeepLink_Type=Detail CallerId=com.quavilor.tv.safLaunchBridge Value=movie-42", StandInRun.LastError);
        }

        [Fact]
        public void TunePayloadSendsTheChannelToTheBrowserAndLaunchesTheTvViewer_AMissingKeyIsAPayloadError()
        {
            const string tune = "\"DeepLink_Type\":\"\",\"content_rating\":\"\",\"action\":\"tune\",\"actionType\":\"TUNER_REQUEST\",\"channelNum\":\"9-1\",\"source\":\"0\",\"callerid\":\"x\"";

            StandInRun.Run(Bridge, "wait 1500\nexit\n", null, Default, PayLoad("{" + tune + ",\"programSourceId\":\"\"}"));

            Assert.Contains("\"module\":\"TUNE\",\"func\":\"setChannel\",\"params\":{\"major\":9,\"minor\":1}}", StandInRun.LastError);
            Assert.Contains("launch app=org.tizen.tv-viewer", StandInRun.LastError);

            StandInRun.Run(Bridge, "wait 1500\nexit\n", null, Default, PayLoad("{" + tune + "}"));

            Assert.Contains("PAYLOAD has error", StandInRun.LastError);
            Assert.DoesNotContain("launch app=org.tizen.tv-viewer", StandInRun.LastError);
            Assert.Contains("ExitProgram", StandInRun.LastError);
        }

        [Fact]
        public void APopupRequestThatComesWithTheLaunchIsShownOnceTheSealServiceIsReady()
        {
            // The request is handled before the Seal service is ready; the popup follows once it is.
            string output = StandInRun.Run(Bridge, new System.Func<string>[] { () => "", () => StandInRun.AfterLog("Not enlarge !!!", "dump\nexit\n") },
                null, new[] { Default, "popup_detail=LOGIN", "title=Sign_in", "desc=Sign_in_to_watch", "button1=Later", "button2=Sign_in" });

            Assert.Contains("TextLabel name=\"button text\" text=\"Later\"", output);
            Assert.Contains("TextLabel text=\"Sign_in_to_watch\"", output);
        }

        // On a Korean TV the channel lock is the parental lock: the UB extension's device state (made for the deep link's
        // adult check) tells its change to its listeners.
        [Fact]
        public void AChannelLockChangeOnAKoreanTvIsAParentalLockChange()
        {
            string device = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "launch-bridge-kor-device.json");
            System.IO.File.WriteAllText(device, System.IO.File.ReadAllText(System.IO.Path.Combine(StandInRun.RepoRoot, "stubs/device.json"))
                .Replace("\"804\": 0", "\"804\": 0, \"741\": \"KOR\""));
            StandInRun.Run(Bridge, "wait 1500\nvconf db/menu/broadcasting/channel_lock 1\nwait 300\nexit\n", device, Default,
                PayLoad("{\"DeepLink_Type\":\"Detail\",\"Value\":\"movie-42\",\"content_rating\":\"\"}"));

            Assert.Contains("propertyName = ParentalLockChanged", StandInRun.LastError);
        }

        [Fact]
        public void ATunePayloadSentToTheRunningBridgeTunesItsChannel()
        {
            const string tune = "\"DeepLink_Type\":\"\",\"content_rating\":\"\",\"action\":\"tune\",\"actionType\":\"TUNER_REQUEST\",\"channelNum\":\"7-2\",\"programSourceId\":\"\",\"source\":\"0\",\"callerid\":\"x\"";

            // The Seal service is ready before the payload comes.
            StandInRun.Run(Bridge, new System.Func<string>[] { () => "",
                () => StandInRun.AfterLog("isSealready = True", "appcontrol " + Default + " " + PayLoad("{" + tune + "}") + "\nwait 1000\nexit\n") }, null, new string[0]);

            Assert.Contains("\"module\":\"TUNE\",\"func\":\"setChannel\",\"params\":{\"major\":7,\"minor\":2}}", StandInRun.LastError);
            Assert.Contains("launch app=org.tizen.tv-viewer", StandInRun.LastError);
        }
    }
}
