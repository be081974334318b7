using System;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.ServiceProvider;

namespace Tizen.Tv.App.FirstScreen
{
    /// <summary>
    /// The home screen's start: allocates the display back end, registers this app with it and runs it. On
    /// create it sets the back end going with the launcher's app list and image manager.
    /// </summary>
    public class FirstScreenMain : BPIMain
    {
        private readonly BPIBase bpi;
        private AppListManager alm;
        private BPIImageManager imageManager;

        public FirstScreenMain(BPIBase bpi)
        {
            this.bpi = bpi;
        }

        public string Title { get { return "FirstScreenMain"; } }

        public void OnCreate()
        {
            bpi.SetResourceRootDir(CSFSResourceManager.GetInstance().GetResourcePkgPath());
            bpi.Create();

            AppListManager.SetInstanceImpl(() => new AppListManagerST());
            Singleton<ComponentManager>.GetInstance();
            // Adds the live sources to the bar (the live TV tile once the TV has channels) on each reset of the row.
            SourceAppManager.GetInstance();
            alm = new AppListManager();

            imageManager = new BPIImageManager();
            imageManager.Create();

            alm.LoadApp();
            // Answers other apps' questions on the message port FS/SERVER (add to home, launcher full).
            InfoProvider.GetInstance(InfoProvider.Type.Provider);
            // Takes the voice assistant's path rules (the bar's handlers act on them).
            Singleton<BixbyManager>.GetInstance();
            bpi.Start();
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        public void OnShow()
        {
            // The focus on show follows the entry point (the source key, the voice app's "settings"), else the current source.
            alm.SetFocusOnShow();
        }

        public void OnHide()
        {
        }

        public void OnTerminate()
        {
            imageManager.Destroy();
            bpi.Destroy();
        }

        public void OnLowMemory()
        {
        }

        /// <summary>
        /// Hands the request on to the launcher, which reads the caller and the request's data
        /// (its entry point) from the Vdb.
        /// </summary>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            if (e.control != null)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlData, JsonConvert.SerializeObject(e.control));
            }
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, e.CallerAppId);
        }

        public void OnLocaleChanged(string changedLocale)
        {
        }

        static void Main(string[] args)
        {
            EventManager.Initialize();
            Logger.SetPackageName(PackageName.FIRST_SCREEN);
            Logger.SetLogTag("FirstScreen");
            DB.Initialize(PackageName.FIRST_SCREEN);
            // The preview rows follow the content service's change notices (PreviewManagerST listens once sync is on).
            PreviewManager.EnableSync();

            BPIBase bpi = BPI.AllocInstance(BPI.Type.IMPL_NUI);
            bpi.RegisterApp(new FirstScreenMain(bpi));
            // Hotel mode: the TV names the folder of the hotel plug-in (system info 10030), whose components the
            // component manager loads over the base ones; hotel mode's own main runs beside this one.
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.PluginPath, out string pluginPath);
            if (!string.IsNullOrEmpty(pluginPath))
            {
                bpi.RegisterApp(new Hotel.HotelBPIMain(bpi));
            }
            bpi.RunApplication(args);
        }
    }
}
