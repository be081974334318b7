using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Tizen.StandIn;
using Tizen.Tv.App.FirstScreen.Components.Ambient;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class CompAmbientTests
    {
        const string Program = "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string Agreed = @"""vconf"": { ""db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"": 1,
            ""db/homedatacontrol/disclaimeragrees"": ""{\""tnc\"":\""TRUE\"",\""pp\"":\""TRUE\""}"",
            ""db/menu/smart_hub/ontvsetting/auto_start"": 1, ""db/volt/make_your_smarthub"": ""done"" },
            ""network"": { ""type"": ""Ethernet"", ""state"": ""Connected"" }";
        // Where a run writes outside the repository: the hand-off folder, the exception logs, the image downloads.
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        // Runs FirstScreen's first start on the smart-hub key with the device state given (its apps and packages
        // joined to the program's own, and Agreed), with the hand-off file given, then the commands (once the log holds
        // after, where given); removes what the run wrote outside the repository.
        internal static string RunFirstScreen(string apps, string packages, string more, string handOff, string commands, string after = null)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            string device = Path.GetTempFileName(), handOffFile = Written[0] + "/voltapps/firstscreen_data/FromSmarthubToFS.txt";
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string[] missing = Written.Where(d => !Directory.Exists(d)).ToArray();
            string oldHandOff = File.Exists(handOffFile) ? File.ReadAllText(handOffFile) : null;
            try
            {
                File.WriteAllText(device, $@"{{ ""apps"": [ {{ ""id"": ""com.quavilor.tv.notification-app"", ""package"": ""com.quavilor.tv.notification-app"" }} {apps} ],
                    ""packages"": [ {{ ""id"": ""com.quavilor.tv.csfs"", ""root"": "".."" }},
                        {{ ""id"": ""com.quavilor.tv.csfs.res.tizen30"", ""root"": ""../../com.quavilor.tv.csfs.res.tizen30"" }} {packages} ],
                    {Agreed} {more} }}");
                Directory.CreateDirectory(Path.GetDirectoryName(handOffFile));
                File.WriteAllText(handOffFile, handOff);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                return StandInRun.Run(Program, new Func<string>[] { () => "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer\nwait 1000\n",
                    () => after == null ? commands : StandInRun.AfterLog(after, commands) }, device, new string[0]);
            }
            finally
            {
                File.Delete(device);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                foreach (string entry in Written.SelectMany(Entries).Where(e => !before.Contains(e)).OrderByDescending(e => e.Length).ToList())
                {
                    if (File.Exists(entry))
                        File.Delete(entry);
                    else if (Directory.Exists(entry))
                        Directory.Delete(entry, true);
                }
                foreach (string dir in missing.Where(Directory.Exists))
                    Directory.Delete(dir, true);
                if (oldHandOff != null)
                    File.WriteAllText(handOffFile, oldHandOff);
            }
        }

        // System info 706 (ambient screen support) puts the ambient app's tile into the system group, with the icons
        // its package's config.json names; Return on it launches the ambient app. Without 706 there is no tile.
        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void AmbientTileShowsWithSystemInfo706AndLaunchesTheAmbientApp(int ambient)
        {
            string output = RunFirstScreen(@", { ""id"": ""org.tizen.ambientapp"", ""package"": ""org.tizen.ambientapp"" }",
                @", { ""id"": ""org.tizen.ambientapp"", ""root"": ""../../../org.tizen.ambientapp"" }",
                $@", ""systemInfo"": {{ ""706"": {ambient} }}", "[]", "dump\nkey Right Right Right Right Right Right Right Right Left\nwait 500\ndump\nkey Return\nwait 500\nexit\n");
            string[] dumps = output.Split("Layer name=\"RootLayer\"");

            if (ambient == 0)
            {
                Assert.DoesNotContain("AmbientLauncherView", output);
                Assert.DoesNotContain("s/nativeapp@", StandInRun.LastError);
                return;
            }
            Assert.Contains("ImplNUI.AddItem entity=s/nativeapp@org.tizen.ambientapp to parent=s/system.layer", StandInRun.LastError);
            Assert.Contains("Tizen.Tv.App.FirstScreen/org.tizen.ambientapp/shared/res/unfocused_icon.png", dumps[1]);
            // It is the system group's last tile, before the live TV tile that ends the bar (no app in the hand-off):
            // key Right to the end and key Left bring the focus there, and it opens (265 wide).
            Assert.Matches("AmbientLauncherView pos=[0-9.]+,38 size=265x94 visible=true", dumps[2]);
            Assert.Matches("I/AppManager: .*launch app=org.tizen.ambientapp .*view=center __K_RELOCATE_BELOW=com.quavilor.tv.csfs", StandInRun.LastError);
        }

        // The tile reads its package's shared/res/config.json: version 5 takes its icons (the high-contrast ones when
        // that setting is on); versions 6 and 7 take the entry of the current culture, else the "default" one, and 7
        // is the V2 tile (icon and title).
        [Theory]
        [InlineData("5", "", 0, "AmbientLauncher", "f.png", "Ambient")]
        [InlineData("5", "", 1, "AmbientLauncher", "hc_f.png", "Ambient")]
        [InlineData("6", "en-US", 0, "AmbientLauncher", "us_f.png", "US")]
        [InlineData("7", "fr-FR", 0, "AmbientLauncherV2", "f.png", "Ambient")]
        public void ConfigVersionCultureAndHighContrastChooseTheIcons(string version, string culture, int highContrast, string type, string focused, string title)
        {
            string root = Path.Combine(Path.GetTempPath(), "ambient-" + Guid.NewGuid().ToString("N"));
            string icons(string p) => $@"""title"": {{ ""normal"": ""{(p == "us_" ? "US" : "Ambient")}"" }}, ""normal"": {{ ""focused_icon"": ""{p}f.png"", ""unfocused_icon"": ""{p}n.png"" }},
                ""highconstrast"": {{ ""focused_icon"": ""hc_{p}f.png"", ""unfocused_icon"": ""hc_{p}n.png"" }}";
            var package = new JsonObject { ["id"] = "test.ambient", ["root"] = root };
            var previousCulture = CultureInfo.CurrentCulture;
            Tizen.TV.System.Vconf.GetInt("db/menu/system/accessibility/highcontrast", out int previousHighContrast);
            try
            {
                Directory.CreateDirectory(root + "/shared/res");
                File.WriteAllText(root + "/shared/res/config.json", version == "5" ? $@"{{ ""version"": ""5"", {icons("")} }}"
                    : $@"{{ ""version"": ""{version}"", ""language"": [ {{ ""language"": ""en-US"", {icons("us_")} }}, {{ ""language"": ""default"", {icons("")} }} ] }}");
                Device.List("packages").Add(package);
                CultureInfo.CurrentCulture = new CultureInfo(culture);
                Tizen.TV.System.Vconf.SetInt("db/menu/system/accessibility/highcontrast", highContrast);

                var tile = new CompAmbient(null, "test.ambient");
                tile.CurrentElement.Update();
                JObject json = JObject.Parse(tile.CurrentElement.UIJson);

                Assert.Equal(type, (string)json["type"]);
                Assert.Equal(root + "/shared/res/" + focused, (string)json["focused_icon"]);
                Assert.Equal(title, (string)json["title"]);
                tile.OnExit();
            }
            finally
            {
                Device.List("packages").Remove(package);
                CultureInfo.CurrentCulture = previousCulture;
                Tizen.TV.System.Vconf.SetInt("db/menu/system/accessibility/highcontrast", previousHighContrast);
                Directory.Delete(root, true);
            }
        }
    }
}
