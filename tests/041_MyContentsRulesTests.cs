using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MyContents.Browser;
using MyContents.Common;
using MyContents.DiskCache;
using Tizen.TV.Service.SAF;
using Xunit;

namespace Tests
{
    /// <summary>The rules MyContents' jobs rest on: the thumbnail disk cache, the folder path view's events and the status machine.</summary>
    public class MyContentsRulesTests
    {
        // The cache keeps its maps beside the thumbnails; a new cache over the folder (the next start) finds the thumbnails
        // by their content id again, and drops an entry whose file is gone.
        [Fact]
        public void TheDiskCacheIsRestoredByContentIdAndLosesEntriesWhoseFileIsGone()
        {
            string dir = Directory.CreateTempSubdirectory("h21-cache").FullName;
            try
            {
                string kept = Path.Combine(dir, "kept.jpg"), gone = Path.Combine(dir, "gone.jpg");
                File.WriteAllText(kept, "x");
                File.WriteAllText(gone, "y");
                var cache = new DiskCache<string>(dir, 20);
                Assert.True(cache.Add("acbf00da2eb89503", kept));
                Assert.True(cache.Add("375d271a71897457", gone));
                Assert.True(cache.Add("acbf00da2eb89503", gone));
                File.Delete(gone);

                var next = new DiskCache<string>(dir, 20);

                Assert.Equal(kept, next.Get("acbf00da2eb89503"));
                Assert.False(next.IsExist("375d271a71897457"));
                Assert.Equal("", next.Get("375d271a71897457"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The folder path view leaves the folder events when it is destroyed: the mediator keeps none of its handlers, so
        // a folder opened or left after that does not reach its disposed bar, nor twice a bar rendered again.
        [Fact]
        public void ADestroyedFolderPathViewNoLongerHandlesTheFolderEvents()
        {
            var view = new FolderPathView(new Tizen.NUI.BaseComponents.View());
            view.RenderView();
            view.DestroyView();

            var table = (Dictionary<string, _EventHandler>)typeof(EventMediator)
                .GetField("eventTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.DoesNotContain(table.Values.SelectMany(h => h.GetInvocationList()), d => d.Target == view);
        }

        // The status machine is global to the process (it starts INITIAL, where a browser launch activates it, as it does
        // the active browser): one walk through its rules.
        [Fact]
        public void TheStatusMachineFollowsTheBrowserThePlayersAndTheDevice()
        {
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.LAUNCH_BROWSER);
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.LAUNCH_BROWSER);
            Assert.Equal(StatusMachine_Status.BROWSER_ACITVE, MyContentsStatusMachine.GetCurrentStatus());

            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.BROWSER_SELECT_MUSIC);
            Assert.Equal(StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE, MyContentsStatusMachine.GetCurrentStatus());
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.RETURN_KEY);
            Assert.Equal(StatusMachine_Status.BROWSER_ACITVE, MyContentsStatusMachine.GetCurrentStatus());

            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.PAUSE);
            Assert.Equal(StatusMachine_Status.BROWSER_DEACITVE, MyContentsStatusMachine.GetCurrentStatus());
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DMR_REQUEST_LAUNCH);
            Assert.Equal(StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER, MyContentsStatusMachine.GetCurrentStatus());

            // The browsed device removed while the DMR player plays: the player goes on without the browser.
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE);
            Assert.Equal(StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER, MyContentsStatusMachine.GetCurrentStatus());
            Assert.False(Global.GetInstance().GetTerminateStatus());

            // The DMR service stops it: the program has nothing left and ends.
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DMR_REQUEST_STOP);
            Assert.Equal(StatusMachine_Status.MYCONTENT_END, MyContentsStatusMachine.GetCurrentStatus());
            Assert.True(Global.GetInstance().GetTerminateStatus());
        }
    }
}
