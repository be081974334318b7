using System.IO;
using Xunit;

namespace Tests
{
    // CoBA's setting plug-in (012 with 050's resources) at CoBA's start.
    public class CoBASettingTests
    {
        const string Program = "090_TizenTVServiceCoBACore/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        // The factory loads its resources from the setting package and the setting tile joins the system group with
        // its row of quick settings (the e-Manual, picture mode and sound mode the region's list offers), all
        // handed to the back end.
        [Fact]
        public void SettingTileWithItsQuickSettings()
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                StandInRun.Run(Program, "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 3000\nexit\n");
                string log = StandInRun.LastError;
                Assert.Matches(@"ResourceSetting BasePath: \S*/com\.quavilor\.tv\.coba\.setting/shared/res/", log);
                Assert.Contains("ImplNUI.AddItem entity=s/setting to parent=s/system.layer", log);
                Assert.Contains("ImplNUI.AddItem entity=s/setting.layer to parent=s/setting", log);
                Assert.Contains("ImplNUI.AddItem entity=s/setting.layer.picturemode to parent=s/setting.layer", log);
                Assert.Contains("ImplNUI.AddItem entity=s/setting.layer.soundmode to parent=s/setting.layer", log);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }
    }
}
