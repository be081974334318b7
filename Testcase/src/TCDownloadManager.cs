/*
 * Tests DownloadManager's image download, path lookup and reference counting against one fixed
 * URL. Precondition clears the manager. TC_RequestImage starts a download with a DownloadDone
 * listener and sleeps three seconds, and TC_CheckImage then expects a local path and a completed
 * callback. The reference tests increment and decrement the count under Standby and then On power
 * states: under Standby the file must survive, and under On both the path and the file must be
 * gone. Each test builds a new DownloadManager, so the checks rely on its state persisting across
 * instances.
 */
namespace Testcase
{
    public class TCDownloadManager : TC
    {
        private readonly string url = "http://images.example/sample/test-image.jpg";
        /// <summary>
        /// Set to 1 by DownloadDone on any completion, success or failure; it is reset only in
        /// TC_RequestImage.
        /// </summary>
        static int check = 0;
        /// <summary>
        /// Held in a static so the listener stays referenced while a download is pending, until a
        /// check step clears it.
        /// </summary>
        static DownloadDone dd = null;

        private void Precondition()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager.Clear();
        }

        /// Execute Section ///
        private void TC_RequestImage()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager downloadManager = new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager();
            dd = new DownloadDone(); 
            check = 0;
            int delay = 3;

            downloadManager.RequestDownloadImage(new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager.Url("", "", url), dd);
            // With delay at 3 the loop runs three times, logging 2, 1 and 0 and sleeping one
            // second each, for about three seconds in total.
            while (delay-- != 0)
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("Remained Time : " + delay + " s");
                System.Threading.Thread.Sleep(1000);
            }
        }

        private void TC_CheckImage()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager downloadManager = new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager();
            string path = downloadManager.GetPath(url, false);

            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("LOCALPATH:" + path);

            DTF.ASSERT("DownloadManager::RequestImage", !(path.Length == 0));
            // Shows only that the listener was called, not that the download succeeded; the
            // non-empty path above covers that.
            DTF.ASSERT("DownloadManager::IDownloadManagerListener", check == 1);
            dd = null;
        }

        private void TC_CheckReference()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager downloadManager = new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager();
            string path = null;
            string prePath = null;
            path = downloadManager.GetPath(url, false);
            DTF.ASSERT("DownloadManager::RequestImage", !(path.Length == 0));
            DTF.ASSERT("DownloadManager::RequestImage", new System.IO.FileInfo(path).Exists);

            // Adds a reference so that the decrement below returns the count to its earlier level.
            downloadManager.IncReferenceCount(url);
            prePath = path = downloadManager.GetPath(url, false);
            DTF.ASSERT("DownloadManager::IncreferenceCount", !(path.Length == 0));
            DTF.ASSERT("DownloadManager::IncreferenceCount", new System.IO.FileInfo(path).Exists);

            Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager powerManager = new Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager();
            // Standby is set before the decrement; under this state the assertions below expect
            // the file to be kept.
            powerManager.SetPowerState(Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager.State.Standby);

            downloadManager.DecReferenceCount(url, false);
            path = downloadManager.GetPath(url, false);
            DTF.ASSERT("DownloadManager::DecReferenceCount", !(path.Length == 0));
            // Checks prePath, the path captured before the decrement, to show that the file itself
            // survived.
            DTF.ASSERT("DownloadManager::DecReferenceCount", new System.IO.FileInfo(prePath).Exists);

        }

        private void TC_RequestRedownload()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager downloadManager = new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager();
            string path = downloadManager.GetPath(url, false);
            dd = new DownloadDone(); 
            int delay = 3;

            downloadManager.RequestDownloadImage(new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager.Url("", "", url), dd);
            while (delay-- != 0)
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("Remained Time : " + delay + " s");
                System.Threading.Thread.Sleep(1000);
            }
        }


        private void TC_CheckReference2()
        {
            Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager powerManager = new Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager();
            // Power is set to On first, so the decrement below runs under On, not the Standby left
            // by TC_CheckReference.
            powerManager.SetPowerState(Tizen.Tv.App.FirstScreen.Common.Manager.PowerManager.State.On);

            Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager downloadManager = new Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager();
            string path = downloadManager.GetPath(url, false);
            downloadManager.IncReferenceCount(url);
            string prePath = path = downloadManager.GetPath(url, false);
            DTF.ASSERT("DownloadManager::IncreferenceCount", !(path.Length == 0));
            DTF.ASSERT("DownloadManager::IncreferenceCount", new System.IO.FileInfo(path).Exists);

            downloadManager.DecReferenceCount(url, false);
            path = downloadManager.GetPath(url, false);
            // Under On, the same increment and decrement as before are expected to drop the entry,
            // so GetPath returns an empty string and the file is deleted.
            DTF.ASSERT("DownloadManager::DecReferenceCount", path.Length == 0);
            DTF.ASSERT("DownloadManager::DecReferenceCount", !(new System.IO.FileInfo(prePath).Exists));
            dd = null;
        }


        public class DownloadDone : Tizen.Tv.App.FirstScreen.Common.Manager.IDownloadManagerListener
        {
            /// <summary>
            /// Sets check whatever the value of success; the result and the source URL are only
            /// logged.
            /// </summary>
            public void OnDownloadComplete(bool success, Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager.Url url)
            {
                TCDownloadManager.check = 1;
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("OnDownloadComplete Result:" + (success ? "SUCCESS" : "FAIL")
                                                                                                     + "  URI:" + url.srcUrl);
            }
        }
    }
}
