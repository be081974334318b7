/*
 * Entry point and lifecycle host of the contents app. Main starts loading a websocket library on a
 * background task, sets the text-resource culture from the menu-language setting, then creates the
 * app with a fresh AppFrameWork and runs it. OnCreate builds a hidden, transparent full-window
 * root view, hands it to AppFrameWork, and starts a one-shot timer that later subscribes to focus,
 * power and vconf key changes. Lifecycle callbacks are forwarded to AppFrameWork. Language change,
 * panel hide, power-off and frame-TV ambient mode each lead to onExitApp, either directly or
 * through the "ExitMycontentsProcess" event.
 */
namespace org.tizen.mycontents
{
    internal class Mycontents : Tizen.TV.Service.SAF.SAFUIApplication
    {
        private Tizen.NUI.BaseComponents.View RootView;
        /// <summary>
        /// Set by the background task in Main once the library load returns. OnTerminate destroys
        /// the websocket connection only when this is true.
        /// </summary>
        private static bool isLoadWebSockect = false;
        /// <summary>
        /// Assigned in Main before Run, so it is non-null in every lifecycle callback below.
        /// </summary>
        private AppFrameWork appFrameWork;
        private Tizen.NUI.Timer timer;
        /// <summary>
        /// Starts true. onWindowFocusChanged forwards only real transitions, so repeated gain or
        /// loss events never call FocusIn or FocusOut twice in a row.
        /// </summary>
        private bool isActive = true;

        /// <summary>
        /// Flags lets HasFlag test single bits of the device's ambient type. AMBIENT_TYPE_ALL is
        /// int.MaxValue, which has all 31 low bits set.
        /// </summary>
        [System.Flags]
        private enum AmbientType
        {
            AMBIENT_TYPE_UNDEFINED = 0,
            AMBIENT_TYPE_SCREEN = 1,
            AMBIENT_TYPE_LPM_DEFAULT = 2,
            AMBIENT_TYPE_FRAME_TV = 4,
            AMBIENT_TYPE_ALL = 2147483647
        }

        public Mycontents(string title) : base(false, true, Tizen.NUI.NUIApplication.WindowMode.Opaque)
        {
            // The title is only logged; nothing else uses it.
            Logger.E("Mycontents title：" + title);
        }

        private void onWindowFocusChanged(object sender, Tizen.NUI.Window.FocusChangedEventArgs e)
        {
            Logger.E("[org.tizen.mycontents.cs] WindowFocusChanged e.FocusGained: " + e.FocusGained.ToString());
            if (e.FocusGained)
            {
                if (isActive) return;
                isActive = true;
                appFrameWork.FocusIn();
            }
            else
            {
                if (!isActive) return;
                isActive = false;
                appFrameWork.FocusOut();
            }
        }

        /// <summary>
        /// Marked unsafe only for the (void*)0 casts that pass a null user-data pointer to Vconf.
        /// Each registration has its own try block so one failure does not skip the rest.
        /// MagicKey.Init and the focus and power subscriptions are not guarded, so an exception
        /// there ends the method early.
        /// </summary>
        private unsafe void initializeEvn()
        {
            Logger.E("initializeEvn");
            try
            {
                VoiceControl.Initialize();
            }
            catch (System.Exception e)
            {
                Logger.E("AppFrameWork onCreate VoiceControl.Initialize error: " + e.Message);
            }
            MagicKey.Init();
            Tizen.NUI.Window.Instance.FocusChanged += onWindowFocusChanged;
            Tizen.TV.System.Manager.Deviced.StateChanged += onPowerStateChanged;

            try
            {
                // A change of menu language exits the app through onLanguageChanged rather than
                // relocalising in place.
                Tizen.TV.System.Vconf.NotifyKeyChanged("db/menu_widget/language", onLanguageChanged, (System.IntPtr)(void*)0);
            }
            catch (System.Exception e)
            {
                Logger.E("Using SealVconf for set changHandler error: " + e.Message);
            }

            try
            {
                // Watches the panel-hide key; onCECModeChange exits when it becomes 1.
                Tizen.TV.System.Vconf.NotifyKeyChanged("memory/volt/panel_hide",onCECModeChange, (System.IntPtr)(void*)0);
            }
            catch (System.Exception e)
            {
                Logger.E("Using SealVconf for set changeHandler error: " + e.Message);
            }

            try
            {
                Tizen.TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
            }
            catch (System.Exception e)
            {
                Logger.E("AudioFeedback.Instance.StateAudioFeedbackEnable error:" + e.Message);
            }

            try
            {
                Tizen.TV.System.Vconf.NotifyKeyChanged("db/mycontents/reset", onSmartHubReset, (System.IntPtr)(void*)0);
            }
            catch (System.Exception e)
            {
                Logger.E("Using SealVconf for set changeHandler error: " + e.Message);
            }
            Logger.E("initializeEvn is finish");
        }

        private void onSmartHubReset(System.IntPtr node, System.IntPtr userData)
        {
            Logger.E("onSmartHubReset");
            // The out variable keeps 0 unless GetInt writes it.
            int vconfResetValue = 0;
            Tizen.TV.System.Vconf.GetInt("db/mycontents/reset", out vconfResetValue);
            Logger.E(" db/mycontents/reset value : " + vconfResetValue);
            // A non-zero reset value clears the thumbnail cache and writes 0 back, so the same
            // reset request is not acted on twice.
            if(vconfResetValue != 0)
            {
                Logger.E("Remove thumbnail cache file");
                ThumbFolderUtil.RemoveThumbnailDir();
                Tizen.TV.System.Vconf.SetInt("db/mycontents/reset", 0);
            }
        }

        private void onCECModeChange(System.IntPtr node, System.IntPtr userData)
        {
            Logger.E("onCECModeChange");

            int vconfPanelHideValue = 0;
            Tizen.TV.System.Vconf.GetInt("memory/volt/panel_hide", out vconfPanelHideValue);
            Logger.E("onCECModeChange memory/volt/panel_hide value: " + vconfPanelHideValue);
            // Only the value 1 requests exit; any other value, such as 0 when the panel is shown
            // again, is ignored.
            if (1 == vconfPanelHideValue)
            {
                Logger.E("[AppFrameWork] onCECModeChange to exit mycontents");
                Tizen.TV.Service.SAF.EventMediator.Trigger("ExitMycontentsProcess", null);
            }
        }

        private void onLanguageChanged(System.IntPtr node, System.IntPtr userData)
        {
            Logger.E("onLanguageChanged db/menu_widget/language ");
            // Calls onExitApp directly, not through the mediator; the null argument is unused
            // there.
            onExitApp(null);
        }

        protected override void OnCreate()
        {
            Tizen.TV.NUI.StreamLineLog.Start(4, Interop.Streamline.AnnotateColor.Red, "Mycontents.OnCreate");
            Logger.E("Mycontents  base.OnCreate");
            Logger.Start("OnCreate");
            base.OnCreate();
            // The window is hidden before the root view is built and attached.
            Tizen.NUI.Window.Instance.Hide();
            Tizen.NUI.Window.Instance.KeyEvent += onWindowInstanceKeyEvent;
            Tizen.NUI.Window.Instance.BackgroundColor = Tizen.NUI.Color.Transparent;
            Logger.E("Mycontents OnCreate");
            RootView = new Tizen.NUI.BaseComponents.View();
            // Sized to the design resolution and scaled by SCALE_RATIO. The top-left origin and
            // pivot keep the scaled view anchored at the window's corner.
            RootView.Size2D = new Tizen.NUI.Size2D(Global.WINDOW_WIDTH, Global.WINDOW_HEIGHT);
            RootView.ScaleX = Global.SCALE_RATIO;
            RootView.ScaleY = Global.SCALE_RATIO;
            RootView.WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent;
            RootView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            RootView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            Logger.E("Currnt LayoutDirection:" + RootView.LayoutDirection);
            RootView.KeyEvent += OnRootKeyEventHandler;
            Tizen.NUI.Window.Instance.GetDefaultLayer().Add(RootView);
            RootView.BackgroundColor = Tizen.NUI.Color.Transparent;
            // The root view is hidden and transparent when it is handed to AppFrameWork.
            RootView.Hide();
            // The parent is given to AppFrameWork before its OnCreate runs.
            appFrameWork.SetRootParent(RootView);
            appFrameWork.OnCreate();
            // The power and panel-hide handlers trigger this event, so they all end in onExitApp.
            // OnTerminate removes the subscription.
            Tizen.TV.Service.SAF.EventMediator.On("ExitMycontentsProcess", onExitApp);
            Logger.E(" add timer to init_env ");
            // Defers environment setup by 200 ms. initEnvTimerCb returns false, which stops the
            // timer after its first tick.
            timer = new Tizen.NUI.Timer(200);
            timer.Tick += initEnvTimerCb;
            timer.Start();
            Logger.E("Mycontents  PathRuleClient Initialize");
            try
            {
                // PathRuleClient is only set up on devices that are not BD; OnTerminate checks the
                // same condition before deinitialising.
                if (!Utility.GetInstance().IsBdDevice())
                {
                    Tizen.Uix.Bixby.PathRuleClient.Initialize();
                    Tizen.Uix.Bixby.PathRuleClient.PathRuleCallback = new PathRuleCallback();
                }
            }
            catch (System.Exception ex)
            {
                Logger.E("PathRuleClient para: Destroy e:" + ex.Message);
            }
            Logger.E("Mycontents  PathRuleClient Initialize");
            Logger.E("Mycontents OnCreate finish");
            Logger.End("OnCreate");
            Tizen.TV.NUI.StreamLineLog.End(4);
        }

        /// <summary>
        /// Only key-down events go to MagicKey, and its result decides whether the key is consumed.
        /// Key-up and other states are never consumed here.
        /// </summary>
        public static bool OnRootKeyEventHandler(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            Logger.E("[org.tizen.mycontents] OnRootKeyEventHandler : " + e.Key.KeyPressedName + " [KeyState] : " + e.Key.State + " [KeyTime] : " + e.Key.Time);
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                bool isConsumed = MagicKey.ProcessKey(e.Key.KeyPressedName, e.Key.Time);
                return isConsumed;
            }

            return false;
        }

        private void onWindowInstanceKeyEvent(object sender, Tizen.NUI.Window.KeyEventArgs e)
        {
            // Logging only: it records the key together with the currently focused view and has no
            // other effect.
            Tizen.NUI.BaseComponents.View curView = Tizen.NUI.FocusManager.Instance.GetCurrentFocusView();
            if (curView != null)
            {
             Logger.E("Instance_KeyEvent key name: " + e.Key.KeyPressedName + "  #### status: " + e.Key.State + " @@@  Current focus view name:  " + curView.Name + "### focus view id: " + curView.ID);
            }
        }

        private bool initEnvTimerCb(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            Logger.E("org.tizen.mycontents.cs init_env ");
            initializeEvn();
            Logger.E("org.tizen.mycontents.cs init_env  finish");
            return false;
        }

        private void onPowerStateChanged(object sender, Tizen.TV.System.Manager.PowerStateChangedEventArgs e)
        {
            Logger.E("MycontentsOnPowerStateChanged : " + e.CurState);
            // Suspend, deep sleep and power-off set PowerOff before triggering OnPowerChange and
            // then the exit event. OnPowerChange listeners therefore already see the flag set.
            if (e.CurState == Tizen.TV.System.Manager.PowerState.Suspend
                || e.CurState == Tizen.TV.System.Manager.PowerState.DeepSleep
                || e.CurState == Tizen.TV.System.Manager.PowerState.PowerOff)
            {
                Global.GetInstance().PowerOff = true;
                Tizen.TV.Service.SAF.EventMediator.Trigger("OnPowerChange", null);
                Tizen.TV.Service.SAF.EventMediator.Trigger("ExitMycontentsProcess", null);
            }
            else
            {
                Tizen.TV.System.Manager.AmbientMode mode = Tizen.TV.System.Manager.Deviced.GetAmbientMode();
                // The raw int is cast so HasFlag can test the frame-TV bit. For example, a value
                // of 5 (screen 1 plus frame TV 4) still matches and exits.
                AmbientType curAmbientType = (AmbientType)Tizen.TV.System.Manager.Deviced.GetAmbientType();
                Logger.E("onPowerStateChanged AmbientMode mode :" + mode + "  curAmbientType: " + curAmbientType);
                // Outside those power states, the app exits only when ambient mode is active with
                // the frame-TV bit set; otherwise nothing happens.
                if (mode == Tizen.TV.System.Manager.AmbientMode.Activate)
                {
                    if (curAmbientType.HasFlag(AmbientType.AMBIENT_TYPE_FRAME_TV))
                    {
                        Global.GetInstance().PowerOff = true;
                        Tizen.TV.Service.SAF.EventMediator.Trigger("OnPowerChange", null);
                        Tizen.TV.Service.SAF.EventMediator.Trigger("ExitMycontentsProcess", null);
                    }
                }
            }
        }


        protected override void OnAppControlReceived(Tizen.Applications.AppControlReceivedEventArgs e)
        {
            Logger.E("[org.tizen.mycontents] OnAppControlReceived ");
            appFrameWork.OnAppControlReceived(e);
        }

        protected override void OnPause()
        {
            Logger.E("[org.tizen.mycontents] OnPause para: ");
            base.OnPause();
            appFrameWork.OnPause();
        }

        protected override void OnResume()
        {
            Logger.E("[org.tizen.mycontents] OnResume para: ");
            Tizen.TV.NUI.StreamLineLog.Start(84, Interop.Streamline.AnnotateColor.Red, "OnResume");
            base.OnResume();
            appFrameWork.OnResume();
            Logger.E("[org.tizen.mycontents] OnResume para end");
            Tizen.TV.NUI.StreamLineLog.End(84);
        }

        protected override void OnTerminate()
        {
            // The base runs first, then PathRuleClient, AppFrameWork, the mediator subscription
            // and the websocket are torn down in that order.
            base.OnTerminate();
            Logger.E("OnTerminate para: Destroy");
            try
            {
                if (!Utility.GetInstance().IsBdDevice())
                {
                    Tizen.Uix.Bixby.PathRuleClient.Deinitialize();
                }
            }
            catch (System.Exception ex)
            {
                Logger.E("OnTerminate PathRuleClient e:" + ex.Message);
            }
            appFrameWork.OnTerminate();
            Tizen.TV.Service.SAF.EventMediator.Remove("ExitMycontentsProcess", onExitApp);

            try
            {
                // Skipped when the background load never finished, or had not finished by the time
                // the app terminated.
                if (isLoadWebSockect)
                {
                    Tizen.TV.Service.Seal.WebsocketConnection.Destroy();
                }
            }
            catch (System.Exception ex)
            {
                Logger.E("OnTerminate para: Destroy e:" + ex.Message);
            }
            Logger.E("OnTerminate para: ");
        }

        protected override void OnLowMemory(Tizen.Applications.LowMemoryEventArgs e)
        {
            base.OnLowMemory(e);
            appFrameWork.OnLowMemory(e);
        }

        protected override void OnLocaleChanged(Tizen.Applications.LocaleChangedEventArgs e)
        {
            Logger.E("OnLocaleChanged: ");
            // The culture is updated before base and AppFrameWork are notified, so any text they
            // look up in response uses the new language.
            TextResources.TextResources.Resources.Culture = new System.Globalization.CultureInfo(toLocalLang(e.Locale));
            base.OnLocaleChanged(e);
            appFrameWork.OnLocaleChanged(e);
        }

        public static string toLocalLang(string locale)
        {
            Logger.E("toLocalLang syste lang: " + locale);
            if(locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf('.')); 
            }
            switch (locale)
            {
                case "az_AZ":
                    locale = "az-AZ";
                    break;
                case "bs_BA":
                    locale = "bs";
                    break;
                case "sr_RS":
                    locale = "sr";
                    break;
                case "uz_UZ":
                case "uz_UZ@cyrillic":
                    locale = "uz-Cyrl-UZ";
                    break;
                case "pa_PK":
                    locale = "pa-IN";
                    break;
            }
            return locale.Replace('_', '-');
        }

        private void onExitApp(object o)
        {
            Logger.E("onExitApp  MyCotnents");
            // The player is closed and destroyed only when one of the three player flags in
            // AppStatus is set.
            if (AppStatus.GetInstance().IsMusicPlayerAppExist || AppStatus.GetInstance().IsContentMusicPlayerExit
                || AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E("onExitApp stop player!");
                Tizen.TV.Service.Seal.SealPlayer.Close();
                Tizen.TV.Service.Seal.SealPlayer.Destroy();
            }
            try
            {
                // The window is hidden before Exit. An exception from either call is logged and
                // the method still returns normally.
                Tizen.NUI.Window.Instance.Hide();
                Logger.E("onExitApp call Exit");
                Exit();
            }
            catch (System.Exception ex)
            {
                Logger.E(" onExitApp  MyCotnents e:" + ex.Message);
            }
            Logger.E("onExitApp end");
        }

        private static void Main(string[] args)
        {
            Tizen.TV.NUI.StreamLineLog.Start(1, Interop.Streamline.AnnotateColor.Red, "Mycontents.Main");
            Logger.I("MyContent main function start");

            Logger.Start("Main function");
            try
            {
                // A failure setting up the log tag or file is logged and startup continues.
                Tizen.Tv.App.FirstScreen.Common.Logger.SetLogTag("mycontents");
                Tizen.Tv.App.FirstScreen.Common.Logger.SetLogFile("/run/user/5001/mycontents_cslog.txt");
            }
            catch (System.Exception ex)
            {
                Logger.E("Logger MyCotnents e:" + ex.Message);
            }
            // This call only takes effect in DEBUG builds, because ForDevelop is Conditional.
            Debug.ForDevelop();

            try
            {
                // The library load runs alongside startup and is never awaited. isLoadWebSockect
                // is how OnTerminate learns that it completed.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    Tizen.TV.NUI.StreamLineLog.Start(2, Interop.Streamline.AnnotateColor.Red, "Mycontents.LoadWebsocketSO");
                    Logger.E("sealaye erformance Test : LoadWebsocketSO IN");
                    Tizen.TV.Service.Seal.WebsocketConnection.LoadWebsocketSO("com.quavilor.tv.mycontents");
                    isLoadWebSockect = true;
                    Logger.E("sealayer Performance Test : LoadWebsocketSO OUT");
                    Tizen.TV.NUI.StreamLineLog.End(2);
                }
                );

                Logger.Start("Main function language start");
                string menuLanguage = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
                Logger.Start("Main function language menuLanguage: " + menuLanguage);
                // The culture is set before the app object exists, so text resources use the menu
                // language from the first screen. An exception here or in Run is caught below, and
                // Main then returns.
                TextResources.TextResources.Resources.Culture = new System.Globalization.CultureInfo(Mycontents.toLocalLang(menuLanguage));
                Logger.Start("Main function language end");

                Mycontents myContent = new Mycontents("DaliSharpMyContents");
                // Must be assigned before Run, because OnCreate and every later lifecycle callback
                // dereference appFrameWork.
                myContent.appFrameWork = new AppFrameWork();
                myContent.Run(args);
                Tizen.TV.NUI.StreamLineLog.End(1);
            }
            catch (System.Exception e)
            {
                Logger.E("main exception:  " + e.Message);
            }

            Logger.End("Main function");
        }
    }
}
