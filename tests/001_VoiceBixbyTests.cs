using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    // The bar's voice commands (001's VoiceManager) and the voice assistant's path rules (001's BixbyManager and its
    // handlers through 106), from a start with the default device state and the sample hand-off.
    [Collection("FirstScreen components")]
    public class VoiceBixbyTests
    {
        static string Run(string commands) => FirstScreenRun.Run(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")),
            File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt")), commands);

        // Once the voice client is ready, the list of the bar's tiles and menus is set on it.
        [Fact]
        public void BarTitlesReachTheVoiceClient()
        {
            Run("wait 8000\n");

            Assert.Matches(@"I/VoiceControl: .*set TV_SEARCH list \(\d+\): .*\|Live TV\|Guide\|News\|Internet", FirstScreenRun.Log);
        }

        // The service's state of the rule "Settings", while the bar is shown (FirstScreen the device's home screen, whose
        // window's state the TV keeps), focuses the setting tile; the same state once Back hid the bar keeps the tile for
        // the next show.
        [Fact]
        public void SettingsPathRuleFocusesTheSettingTile()
        {
            const string state = "bixby emes_state {\"appName\":\"TVSmartHub\",\"seqNum\":\"1\",\"ruleId\":\"TVSmartHub_5\",\"stateId\":\"Settings\",\"isLastState\":true}\n";
            var device = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
            device["vconf"]["db/first_screen/type"] = "com.quavilor.tv.csfs";
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.csfs";
            try
            {
                FirstScreenRun.Run(device.ToJsonString(), File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt")),
                    "", () => StandInRun.AfterLog("CSFS Show Status Show", state), () => StandInRun.AfterLog("SetFocus : s/setting", "key XF86Back\n"),
                    () => StandInRun.AfterLog("WindowHider.OnHideFinished", state + "wait 500\n"));
            }
            finally
            {
                StandInRun.Environment.Remove("TV_APP_ID");
            }

            string log = FirstScreenRun.Log;
            Assert.Contains("Run bixby pathrule 'TVSmartHub_5'", log);
            int focused = log.IndexOf("SetFocus : s/setting");
            int stored = log.IndexOf("SET STRING KEY:BixbySetFocusCompID, value:s/setting");
            Assert.True(focused >= 0 && stored > focused, "focused while shown, then kept while hidden");
        }

        // A rule no handler knows is answered as the handlers answer (the state's result to the service) and the program
        // goes on to its exit (the source handler's web-app list passes its filter by value).
        [Fact]
        public void UnknownPathRuleIsAnsweredAndTheProgramGoesOn()
        {
            Run("bixby emes_state {\"appName\":\"TVSmartHub\",\"seqNum\":\"1\",\"ruleId\":\"TVSmartHub_999\",\"stateId\":\"Unknown\",\"isLastState\":true}\n");

            string log = FirstScreenRun.Log;
            Assert.Contains("Can't find out Bixby Handler.", log);
            Assert.Matches("I/BixbyService: \\[ES->EM\\] .*esem_state_result.*\"result\":\"success\".*\"ruleId\":\"TVSmartHub_999\"", log);
            Assert.Contains("NUIApp.OnTerminate", log);
        }

        // A parameter filling whose content has no screen states is answered (the home screen fills none) and the
        // program goes on to its exit.
        [Fact]
        public void ParameterFillingWithoutScreenStatesIsAnswered()
        {
            Run("bixby emes_request_param_filling {\"slotFillingResult\":{\"utterance\":\"u\",\"intent\":\"i\",\"appName\":\"TVSmartHub\"}}\n");

            string log = FirstScreenRun.Log;
            Assert.Matches("I/BixbyService: \\[ES->EM\\] .*esem_param_filling_result.*\"result\":\"failure\"", log);
            Assert.Contains("NUIApp.OnTerminate", log);
        }
    }
}
