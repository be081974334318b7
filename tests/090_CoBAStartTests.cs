using System.IO;
using Xunit;

namespace Tests
{
    public class CoBAStartTests
    {
        const string Program = "090_TizenTVServiceCoBACore/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        // The start loads the back end from the presentation package's shared/res/, hands it the main and shows the
        // launcher with the focus.
        [Fact]
        public void StartLoadsTheBackEndAndShowsTheLauncher()
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                string dump = StandInRun.Run(Program,
                    "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 2000\ndump\nexit\n");
                Assert.Contains("ImplNUI.Alloc", StandInRun.LastError);
                Assert.Contains("GUI Start - END", StandInRun.LastError);
                Assert.Matches("FSLinearView name=\"LauncherView.List\"[^\n]*\\*", dump);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }
    }
}
