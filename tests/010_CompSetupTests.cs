using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Tizen.StandIn;
using Tizen.Tv.App.FirstScreen.Components.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompSetupTests
    {
        // A TV without channels gets the live TV tile's setup layer (s/setup.layer@SetupTV) with its card "Set Up TV";
        // key Right to the bar's end (the live TV tile starts the app layer, no app is in the hand-off) and key Up
        // focus the card, and Return launches the setup wizard's TV setup.
        [Fact]
        public void LiveTvWithoutChannelsShowsTheSetUpTvCardThatLaunchesTheTvSetup()
        {
            string output = CompAmbientTests.RunFirstScreen(@", { ""id"": ""org.tizen.wizard"", ""package"": ""org.tizen.wizard"" }", "", "", "[]",
                "wait 1000\nkey Right Right Right Right Right Right Right Right\nwait 1000\nkey Up\nwait 500\ndump\nkey Return\nwait 500\nexit\n");

            Assert.Contains("ImplNUI.AddItem entity=s/setup.layer@SetupTV to parent=s/livetv@RF", StandInRun.LastError);
            Assert.Contains("ImplNUI.AddItem entity=s/setup.layer.preview@SetupTV to parent=s/setup.layer@SetupTV", StandInRun.LastError);
            Assert.Contains("FSLinearView name=\"AcceleratorPageView[0].List\" pos=0,0 size=1920x320 visible=true *", output);
            Assert.Matches("SetupPreviewView .*\n.*\n +FSTextLabel text=\"Set Up TV\"", output);
            Assert.Matches("I/AppManager: .*launch app=org.tizen.wizard .*type=TV_SETUP", StandInRun.LastError);
        }

        // A web app whose metadata says it has a setup preview would get the setup layer (s/setup.layer) while its
        // package's shared/res/SetupPreview.dll says so; the package has no such library here: the load fails, is
        // logged, and the tile stays a plain web-app tile. It is the bar's last tile: once it is added, key Right to the end
        // focuses it.
        [Fact]
        public void SetupPreviewWithoutItsLibraryLeavesTheWebAppTilePlain()
        {
            string root = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(root);
                string output = CompAmbientTests.RunFirstScreen(
                    @", { ""id"": ""t3Setup0003.Setup"", ""package"": ""t3Setup0003.Setup"",
                          ""metadata"": { ""http://developer.quavilor.com/tizen/metadata/support-fs-setup-preview"": ""true"" } }",
                    $@", {{ ""id"": ""t3Setup0003.Setup"", ""root"": ""{root}"" }}",
                    @", ""webApps"": { ""t3Setup0003.Setup"": { ""tizen_app_id"": ""t3Setup0003.Setup"", ""app_title"": ""Setup"", ""package_name"": ""t3Setup0003.Setup"" } }",
                    @"[{""appId"":""t3Setup0003.Setup"",""appType"":""web"",""launcherApp"":""true"",""title"":""Setup"",""focusedIcon"":""/tmp/s.png"",""normalIcon"":""/tmp/s.png""}]",
                    "key Right Right Right Right Right Right Right Right\nwait 500\ndump\nexit\n", "AddItem entity=d/webapp@t3Setup0003.Setup");

                Assert.Matches("LoadDllComponents.* - ID:.*s/setup.layer, s/setup.layer.preview, ", StandInRun.LastError);
                Assert.Contains("Exception  t3Setup0003.Setup: System.IO.FileNotFoundException", StandInRun.LastError);
                Assert.Contains(root + "/shared/res/SetupPreview.dll", StandInRun.LastError);
                Assert.Contains("t3Setup0003.Setup prevflagSetup:False / currentFlag:False", StandInRun.LastError);
                Assert.DoesNotContain("AddItem entity=s/setup.layer@t3Setup0003.Setup", StandInRun.LastError);
                Assert.Contains("WebAppLauncherView name=\"d/webapp@t3Setup0003.Setup\"", output);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        // The preview's id picks its card and its launch, in any case: SETUPTV the TV setup (the wizard's TV_SETUP),
        // TNCAGREE the terms (the smart-hub setup: nothing to launch once they are agreed), any other id a custom
        // setup whose card and launch come from its setup library (none here: no card, no launch).
        [Theory]
        [InlineData("SetupTV", "Set Up TV", "launch app=org.tizen.wizard .*type=TV_SETUP")]
        [InlineData("TnCAgree", "Terms & Policy Setup", null)]
        [InlineData("t4Custom0004.Custom", null, null)]
        public void PreviewIdChoosesCardAndLaunch(string id, string title, string launch)
        {
            var wizard = new JsonObject { ["id"] = "org.tizen.wizard", ["package"] = "org.tizen.wizard" };
            var log = new StringWriter();
            TextWriter error = Console.Error;
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previous = backEnd.GetValue(null);
            CompSetupPreview preview;
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                Device.List("apps").Add(wizard);
                preview = new CompSetupPreview(null, id);
                preview.CurrentElement.Update();
                Console.SetError(log);
                preview.OnSelected(preview.CurrentElement);
            }
            finally
            {
                Console.SetError(error);
                Device.List("apps").Remove(wizard);
                backEnd.SetValue(null, previous);
            }

            var card = preview.CurrentElement.UIJson;
            Assert.Equal(title, card == null ? null : (string)JObject.Parse(card)["title"]);
            if (launch == null)
                Assert.DoesNotContain("launch app=", log.ToString());
            else
                Assert.Matches(launch, log.ToString());
        }
    }
}
