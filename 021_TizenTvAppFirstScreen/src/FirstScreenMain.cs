using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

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
            alm = new AppListManager();

            imageManager = new BPIImageManager();
            imageManager.Create();

            alm.LoadApp();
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
        }

        public void OnHide()
        {
        }

        public void OnTerminate()
        {
            bpi.Stop();
            imageManager.Destroy();
            bpi.Destroy();
        }

        public void OnLowMemory()
        {
        }

        public void OnAppControlReceived(AppControlEventArgs e)
        {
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

            BPIBase bpi = BPI.AllocInstance(BPI.Type.IMPL_NUI);
            bpi.RegisterApp(new FirstScreenMain(bpi));
            bpi.RunApplication(args);
        }
    }
}
