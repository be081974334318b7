using System.IO;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Xunit;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tests
{
    // CoBA's source plug-in (020's CoBA half) with its resources (059's CoBA half) and texts (027).
    public class CoBASourceTests
    {
        const string Program = "090_TizenTVServiceCoBACore/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        static readonly object started = Start();

        static object Start()
        {
            Assert.NotNull(Tizen.Applications.PackageManager.GetPackage("com.quavilor.tv.coba"));
            FSLogger.Initialize("com.quavilor.tv.coba", "CoBA");
            return new object();
        }

        public CoBASourceTests()
        {
            Assert.NotNull(started);
        }

        // CoBA's start loads the plug-in with its resources from its package, and the remote's source key reaches the
        // plug-in's handler as the back end's source-key event.
        [Fact]
        public void StartLoadsTheSourcePlugInAndTheSourceKeyReachesIt()
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                StandInRun.Run(Program,
                    "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 2000\nkey XF86Display\nwait 500\nexit\n");
                string log = StandInRun.LastError;
                Assert.Contains("com.quavilor.tv.coba.source/shared/res/", log);
                Assert.Matches("Loaded Dll Components[^\n]*\n[^\n]*s/source, s/source.layer, s/source.layer.tv, s/source.layer.hdmi", log);
                Assert.Contains("InvokeBPIEvent:KeySource", log);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }

        // A source tile of the row: an HDMI input with a device name is a titled tile on the launcher backgrounds; without
        // one it is the port's icon alone; the other titled sources keep their own title and the generic icons.
        [Fact]
        public void LauncherTileIsTitledOnBackgroundsOrIconOnly()
        {
            JObject named = JObject.Parse(SourceLauncher(new SourceCommonData { source = "HDMI1", title = "Game Console" }));
            Assert.Equal("IconTitleLauncher", (string)named["type"]);
            Assert.Equal("Game Console", (string)named["title"]);
            Assert.Null((string)named["focused_icon"]);
            Assert.EndsWith("source_launcherBG_f.png", (string)named["focused_bg_icon"]);

            JObject unnamed = JObject.Parse(SourceLauncher(new SourceCommonData { source = "HDMI2" }));
            Assert.Equal("SourceLauncherIcon", (string)unnamed["type"]);
            Assert.EndsWith("eden_launcher_tile_hdmi2_f.png", (string)unnamed["focused_icon"]);
            Assert.Null((string)unnamed["focused_bg_icon"]);

            JObject dlna = JObject.Parse(SourceLauncher(new SourceCommonData { source = "DLNA", title = "Media Server" }));
            Assert.Equal("Media Server", (string)dlna["title"]);
            Assert.EndsWith("eden_lt_icon_hdmi_f.png", (string)dlna["focused_icon"]);
        }

        // The title an HDMI tile says (its raw title, the text id) is "unknown" while the universal remote can name the
        // device, the port's name without it (the non-MBR key); the caller's name wins.
        [Theory]
        [InlineData("HDMI2", null, "SID_UNKNOWN")]
        [InlineData("HDMI2_NON_MBR_", null, "TV_SID_SOURCE_HDMI_2")]
        [InlineData("HDMI2_NON_MBR_", "Game Console", "Game Console")]
        [InlineData("TV", "Ignored", null)]
        public void RawTitleOfAnHdmiTileFollowsTheMbrFlag(string source, string title, string raw)
        {
            Assert.Equal(raw, SourceRawTitle(new SourceCommonData { source = source, title = title }));
        }

        // The source key moves from a source's ID to its tile's class: every port of a kind has one class; a source
        // without a tile kind has none.
        [Theory]
        [InlineData(SourceType.TV, "s/source.layer.tv")]
        [InlineData(SourceType.HDMI3, "s/source.layer.hdmi")]
        [InlineData(SourceType.COMP2, "s/source.layer.comp")]
        [InlineData(SourceType.DLNA, "s/source.layer.dlna")]
        public void SourceTypeGivesItsTileClass(SourceType type, string classId)
        {
            Assert.Equal(classId, SourceIDConverter.SourceClassID(type));
        }

        [Fact]
        public void SourceWithoutTileKindHasNoClass()
        {
            Assert.Throws<System.Exception>(() => SourceIDConverter.SourceClassID(SourceType.PLAYBACK));
        }
    }
}
