using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// CoBA's start: the event manager and the logger, the package's folders, the resource package (whose
    /// shared/res/ holds the back end), then the back end allocated, CoBA's main registered with it and run.
    /// </summary>
    internal static class CoBAStart
    {
        internal const string PACKAGE_ID = "com.quavilor.tv.coba";
        internal const string PRESENTATION_PACKAGE_ID = "com.quavilor.tv.coba.edenview";

        static void Main(string[] args)
        {
            FSEventManager.Initialize();
            FSLogger.Initialize(PACKAGE_ID, "CoBA");
            // The worker threads the core's background jobs (FSParallelThread.Task) run on.
            FSParallelThread.Initialize(2);
            DB.Initialize(PACKAGE_ID, null);
            Singleton<ResourceManager>.GetInstance().SetPath(PRESENTATION_PACKAGE_ID);
            // As FirstScreen's main does: the component manager starts loading the plug-ins while the back end loads.
            Singleton<ComponentManager>.GetInstance();
            // The preview rows follow the content service's change notices (PreviewManagerST listens once sync is on).
            Singleton<PreviewSyncManager>.GetInstance().Start();

            // The keys that hide the launcher (the back end's register_keylist), as the app's metadata gives them.
            if (ApplicationManager.GetInstalledApplication(PACKAGE_ID).Metadata.TryGetValue("register_keylist", out string keys))
                Singleton<Vdb>.GetInstance().SetCustomKey("register_keylist", keys);

            BPIFactory.SetPackageName(PRESENTATION_PACKAGE_ID);
            BPIBase bpi = BPIFactory.AllocInstance();
            bpi.RegisterApp(new CoBAMain(null));
            bpi.RunApplication(args);
            FSParallelThread.Finish();
        }
    }
}
