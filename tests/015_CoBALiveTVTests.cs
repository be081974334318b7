using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // CoBA's live TV plug-in (015 and 054's CoBA halves) at CoBA's start.
    public class CoBALiveTVTests
    {
        const string Program = "090_TizenTVServiceCoBACore/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";

        // The component manager loads CompLiveTV from the program's bin/: its factory registers the live TV tile, its
        // function and channel rows and their tiles, and loads its resources and texts from the live TV package.
        [Fact]
        public void StartLoadsTheLiveTVTilesAndTheirResources()
        {
            bool hadData = Directory.Exists(AppData);
            try
            {
                StandInRun.Run(Program, "wait 1000\nappcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\nwait 2000\nexit\n");
                string log = StandInRun.LastError;
                Assert.Matches(new Regex(@"- ID:[^\n]*s/livetv, s/livetv\.func_layer\.tv_app,[^\n]*s/livetv\.ch_layer\.context_aware,[^\n]*s/livetv\.default_ch,"), log);
                Assert.Matches(new Regex(@"ResourceLiveTV : \S*/com\.quavilor\.tv\.coba\.livetv,"), log);
                Assert.DoesNotMatch(new Regex(@"Factory\.cs: LoadResource[s]?\(\d+\)[^\n]*Exception"), log);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
            }
        }
    }
}
