/*
 * Runs a transparent-window UI application that hosts the runtime-loaded search extension and
 * drives it from the application lifecycle. The static Program instance is built before Main runs
 * it, and its constructor loads the extension. OnCreate builds a hidden full-window root view and
 * hands it to the extension. Each app control attaches that view, passes the launch data and shows
 * search. Pause, resume and terminate are forwarded to the extension. A fixed set of settings menu
 * items is disabled for this caller on resume and re-enabled on pause and terminate. When the
 * extension reports that search was hidden, the handler drops the wrapper and exits.
 */
using Tizen.TV.Service.CommonSearch;
using Tizen.TV.Service.Settings;

namespace Tizen.TV.Service.SearchAll
{
    /// <summary>
    /// Defines the <see cref="Program" />.
    /// </summary>
    internal class Program : SAF.SAFUIApplication
    {
        private static readonly string callerID = "com.quavilor.tv.searchall";
        Tizen.NUI.BaseComponents.View rootView = null;
        /// <summary>
        /// This is created by a static initializer, so the Program constructor, and with it the
        /// extension assembly load, runs before Main calls Run.
        /// </summary>
        private static Program myProgram = new Program();

        /// <summary>
        /// HideSearchHandler and OnTerminate set this to null. Each method that uses it checks for
        /// null first, so nothing is forwarded after either of them has run.
        /// </summary>
        private CommonSearch commonSearch = null;

        public Program() :
            base(true, false, Tizen.NUI.NUIApplication.WindowMode.Transparent)
        {
            SearchLogger.Log("init Program");
            commonSearch = new CommonSearch();
        }
        /// <summary>
        /// The OnCreate.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            SearchLogger.Log("after base.OnCreate()");

            // This will setup the Window layout and basic UI layout. 
            // Don't include any codes to be executed repeatedly in OnAppControl.
            Tizen.NUI.Window.Instance.Hide();
            // This is subscribed once, here. The handler only logs the readiness flag.
            this.SealReadyEvent += OnSealReady;

            // We have to use "AudioFeedback" feature in your application. 
            try {
                // If enabling audio feedback fails, the error is logged and startup continues.
                TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
            } catch (global::System.Exception e) {
                SearchLogger.Log("AudioFeedback.Instance.StateAudioFeedbackEnable error : " + e);
            }

            rootView = new Tizen.NUI.BaseComponents.View();
            // The root view takes the window's size at creation time and stays hidden. It is added
            // to the window's default layer only when an app control arrives.
            rootView.Size2D = new Tizen.NUI.Size2D(Tizen.NUI.Window.Instance.Size.Width, Tizen.NUI.Window.Instance.Size.Height);
            rootView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            rootView.BackgroundColor = Tizen.NUI.Color.Transparent;
            rootView.Hide();

            if (commonSearch != null)
            {
                // The extension receives the root view as its parent and HideSearchHandler as its
                // hide callback. True is passed for isSealInited.
                commonSearch.CreateSearch(rootView, callerID, true, HideSearchHandler);
            }
        }

        /// <summary>
        /// OnSealReady
        /// </summary>
        /// <param name="sender">the event sender.</param>
        private void OnSealReady(object sender, bool isReady)
        {
            SearchLogger.Log("Seal init Ready?[" + isReady + "]");
        }

        /// <summary>
        /// The field is cleared before Exit, so on this path OnTerminate finds it null and does not
        /// call DestorySearch.
        /// </summary>
        public void HideSearchHandler()
        {
            SearchLogger.Log("search all hiden callback");


            // finish application
            if (commonSearch != null)
            {
                commonSearch = null;
            }

            // exit application
            Exit();
        }

        /// <summary>
        /// The OnAppControl.
        /// </summary>
        /// <param name="e">The e<see cref="Tizen.Applications.AppControlReceivedEventArgs"/>.</param>
        protected override void OnAppControlReceived(Tizen.Applications.AppControlReceivedEventArgs e)
        {
            SearchLogger.Log("OnAppControlReceived");

            Tizen.Applications.AppControl.ExtraDataCollection datacollection = e.ReceivedAppControl.ExtraData;
            SearchLogger.Log("datacollection.Count() = " + datacollection.Count());

            Tizen.NUI.Window.Instance.BackgroundColor = Tizen.NUI.Color.Transparent;        
            // The root view is attached here rather than in OnCreate. The launch data reaches the
            // extension through CookData before ShowSearch is called.
            Tizen.NUI.Window.Instance.GetDefaultLayer().Add(rootView);
            
            if (commonSearch != null)
            {
                commonSearch.CookData(e);
                commonSearch.ShowSearch();
            }
        }

        /// <summary>
        /// The OnPause.
        /// </summary>
        protected override void OnPause()
        {
            SearchLogger.Log("OnPause");
            base.OnPause();

            if (commonSearch != null)
            {
                commonSearch.PauseView();
            }

            SearchLogger.Log("enable menu item start");
            // Clears the menu items disabled under this caller id, so they are enabled again while
            // the application is paused.
            Tizen.TV.Service.Settings.Settings.RemoveDisabledItemsByAppname(callerID);
            SearchLogger.Log("enable menu item end");


        }

        /// <summary>
        /// The OnResume.
        /// </summary>
        protected override void OnResume()
        {
            SearchLogger.Log("OnResume");
            base.OnResume();

            if (commonSearch != null)
            {
                commonSearch.ResumeView();
            }
            SearchLogger.Log("disable menu item start");
            // The caller's entries are cleared, then the eight ids below are disabled under the
            // same caller id. The count comes from the array's length, so the two stay in step.
            Tizen.TV.Service.Settings.Settings.RemoveDisabledItemsByAppname(callerID);
            string[] itemid = { "picturesize", "3d", "pip", "resetpicture", "broadcasting", "setup", "osd-language", "self-diagnosis-reset" };
            Tizen.TV.Service.Settings.Settings.DisableItemsByList(itemid, itemid.Length, callerID);
            SearchLogger.Log("disable menu item end");
        }

        /// <summary>
        /// The OnTerminate.
        /// </summary>
        protected override void OnTerminate()
        {
            SearchLogger.Log("OnTerminate");
            // Release all resources.
            base.OnTerminate();

            // base.OnTerminate runs before the extension is destroyed and before the settings
            // items are re-enabled.
            if (commonSearch != null)
            {
                commonSearch.DestorySearch();
                commonSearch = null;
            }

            SearchLogger.Log("enable menu item start");
            Tizen.TV.Service.Settings.Settings.RemoveDisabledItemsByAppname(callerID);
            SearchLogger.Log("enable menu item end");
        }

        /// <summary>
        /// The OnLowMemory.
        /// </summary>
        /// <param name="e">The e<see cref="Tizen.Applications.LowMemoryEventArgs"/>.</param>
        protected override void OnLowMemory(Tizen.Applications.LowMemoryEventArgs e)
        {
            SearchLogger.Log("OnLowMemory");
            base.OnLowMemory(e);
        }

        /// <summary>
        /// The OnLocaleChanged.
        /// </summary>
        /// <param name="e">The e<see cref="Tizen.Applications.LocaleChangedEventArgs"/>.</param>
        protected override void OnLocaleChanged(Tizen.Applications.LocaleChangedEventArgs e)
        {
            SearchLogger.Log("menu language changed");
            base.OnLocaleChanged(e);
        }
        /// <summary>
        /// The main entry point.
        /// </summary>
        /// <param name="args">The args<see cref="string[]"/>.</param>
        private static void Main(string[] args)
        {
            try
            {
                // Marks channel 1016 with a green tag and closes it at once, which records a
                // single point at process start.
                Interop.Streamline.AnnotateChannelColor(1016, Interop.Streamline.AnnotateColor.Green, "main process begain");
                Interop.Streamline.AnnotateChannelEnd(1016);

                SearchLogger.Log("main function");
                // The websocket library is loaded on a thread pool task while Run starts the main
                // loop. The returned task is not awaited, so an exception inside it is not caught
                // by the catch below.
                global::System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                                        SearchLogger.Log("Performance Test : LoadWebsocketSO IN");
                    TV.Service.Seal.WebsocketConnection.LoadWebsocketSO(callerID);
                                        SearchLogger.Log("Performance Test : LoadWebsocketSO OUT");


                });

                if (myProgram != null)
                {
                    SearchLogger.Log("myProgram runing");
                    // Run blocks in the application main loop, which calls OnCreate,
                    // OnAppControlReceived and the other overrides until the application exits.
                    myProgram.Run(args);
                }
            }
            catch (global::System.Exception e)
            {
                SearchLogger.Log("error : " + e);
            }
        }
    }
}
