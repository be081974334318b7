/*
 * Runs the app's process. Main loads a websocket library on a background task, sets the text
 * culture from the menu language, then builds the application with its AppFrameWork and runs it
 * until exit. The application forwards lifecycle callbacks to that framework and builds a hidden,
 * transparent root view at creation. About 200 ms later it registers settings, power and focus
 * listeners. BixbyMgr maps voice actions to EventMediator events such as "BixbyUpdatePlaymode" and
 * answers with a JSON result, and several paths end by triggering "ExitMycontentsProcess", which
 * onExitApp handles by closing a music player and calling Exit.
 */
using System;
namespace MyContents.Browser
{
    using System.Threading.Tasks;
    using LitJson;
    using MyContents.Common;
    using Tizen.Applications;
    using Tizen.Bixby;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.TV.Service.SAF;
    using Tizen.TV.Service.Seal;
    using Tizen.TV.System;

    /// <summary>
    /// Binds Bixby voice actions to handlers. Initialize must run before any action arrives,
    /// because the handlers answer through sBixby.
    /// </summary>
    public class BixbyMgr
    {
        /// <summary>
        /// Set in Initialize and disposed in OnTerminate; it is null before Initialize runs.
        /// </summary>
        private Bixby sBixby;

        public void Initialize()
        {
            Logger.E("Bixby Initialize");
            sBixby = Bixby.Instance;

            // Keys are Bixby action names. Each handler reads its parameters, triggers an
            // EventMediator event for the player, and completes the request with a JSON body.
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.SetRepeat"] = setRepeat;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.SetShuffle"] = setShuffle;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.TrackPrevious"] = TrackPrevious;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.TrackNext"] = TrackNext;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.Restart"] = Restart;
            sBixby.ActionExecutionRequestedEventHandler["tvControl.ChangeUSB"] = changeUSB;
            sBixby.ActionExecutionRequestedEventHandler["tvLauncher.Close"] = CloseMycontent;
            sBixby.ApplicationStateRequestedEventHandler = stateRequest;

        }

        /// <summary>
        /// Answers every state query with "SUCCESS" without inspecting any app state.
        /// </summary>
        private void stateRequest(object sender, StateRequestEventArgs e)
        {
            Logger.E("Mycontent StateRequest!");
            e.ApplicationState = "SUCCESS";
        }

        /// <summary>
        /// Builds the reply body. For example, ("SUCCESS", "d", "r") yields result_code "SUCCESS",
        /// description "d" and user_response.responseSID "r".
        /// </summary>
        private string makeResponse(string result, string description, string response)
        {
            JsonData data = new JsonData();
            data["result_code"] = result;
            data["description"] = description;
            data["user_response"] = new JsonData();
            data["user_response"]["responseSID"] = response;
            Logger.E("Mycontent Music response: " + data.ToString());
            return data.ToJson();
        }

        private void setRepeat(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent Music SetRepeat!");
            // With no event or no parameters, the handler returns before completing the request,
            // so Bixby gets no response.
            if (e == null || e.Parameters == null)
            {
                Logger.E("Mycontent Music e == null || e.Parameters == null");
                return;
            }
            // Mode "one", "all" or "off" maps to RepeatOne, RepeatAll or RepeatOff and is
            // broadcast. Any other text gets an unsupported (_N) response id and no event.
            string mode = e.Parameters.GetItem<string>("mode");
            string playmode = "";

            string description = "";
            string response = "";
            // A null or empty mode skips every branch, so the reply still carries result_code
            // SUCCESS but an empty description and response id.
            if (!string.IsNullOrEmpty(mode))
            {
                if (mode.Equals("one"))
                {
                    playmode = "RepeatOne";
                    description = "SUCCESS MediaControl_TV_28_1_RepeatAsongCurretlyPlaying_Function_Support_Y";
                    response = "MediaControl_TV_28_1_RepeatAsongCurretlyPlaying_Function_Support_Y";
                    Logger.E("Mycontent Music SetRepeat playmode: " + playmode);
                    EventMediator.Trigger("BixbyUpdatePlaymode", playmode);
                }
                else if (mode.Equals("all"))
                {
                    playmode = "RepeatAll";
                    description = "SUCCESS MediaControl_TV_29_1_RepeatAll_Function_Support_Y";
                    response = "MediaControl_TV_29_1_RepeatAll_Function_Support_Y";
                    Logger.E("Mycontent Music SetRepeat playmode: " + playmode);
                    EventMediator.Trigger("BixbyUpdatePlaymode", playmode);
                }
                else if (mode.Equals("off"))
                {
                    playmode = "RepeatOff";
                    description = "SUCCESS MediaControl_TV_30_1_TurnOffRepeatPlay_Function_Support_Y";
                    response = "MediaControl_TV_30_1_TurnOffRepeatPlay_Function_Support_Y";
                    Logger.E("Mycontent Music SetRepeat playmode: " + playmode);
                    EventMediator.Trigger("BixbyUpdatePlaymode", playmode);
                }
                else
                {
                    Logger.E("Mycontent Music SetRepeat not valid!");
                    description = "SUCCESS MediaControl_TV_30_7_TurnOffRepeatPlay_Function_Support_N";
                    response = "MediaControl_TV_30_7_TurnOffRepeatPlay_Function_Support_N";
                }
                
            }

            // The result code is SUCCESS in every branch; only the description and response id
            // tell the outcomes apart. The same JSON is stored on e.Response and passed to
            // CompleteExecutionRequestHandler.
            string result = makeResponse("SUCCESS", description, response);
            e.Response = result;
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, result);
        }

        private void setShuffle(object sender, ActionRequestEventArgs e)
        {

            Logger.E("Mycontent Music SetShuffle!");
            if (e == null || e.Parameters == null)
            {
                Logger.E("Mycontent Music e == null || e.Parameters == null");
                return;
            }
            // Toggle "on" or "off" becomes ShuffleOn or ShuffleOff on the same BixbyUpdatePlaymode
            // event used by repeat, so listeners tell the two apart by the string.
            string onOff = e.Parameters.GetItem<string>("toggle");
            string playmode = "";

            string description = "";
            string response = "";
            // A null or empty toggle behaves as in setRepeat: a SUCCESS reply with an empty
            // description and response id, and no event.
            if (!string.IsNullOrEmpty(onOff))
            {
                if (onOff.Equals("on"))
                {
                    playmode = "ShuffleOn";
                    description = "SUCCESS MediaControl_TV_14_1_TurnOnShuffle_Function_Support_Y";
                    response = "MediaControl_TV_14_1_TurnOnShuffle_Function_Support_Y";
                    Logger.E("Mycontent Music SetShuffle playmode: " + playmode);
                    EventMediator.Trigger("BixbyUpdatePlaymode", playmode);
                }
                else if (onOff.Equals("off"))
                {
                    playmode = "ShuffleOff";
                    description = "SUCCESS MediaControl_TV_15_1_TurnOffShuffle_Function_Support_Y";
                    response = "MediaControl_TV_15_1_TurnOffShuffle_Function_Support_Y";
                    Logger.E("Mycontent Music SetShuffle playmode: " + playmode);
                    EventMediator.Trigger("BixbyUpdatePlaymode", playmode);
                }
                else
                {
                    Logger.E("Mycontent Music SetShuffle not valid!");
                    description = "SUCCESS MediaControl_TV_15_4_TurnOffShuffle_Function_Support_N";
                    response = "MediaControl_TV_15_4_TurnOffShuffle_Function_Support_N";
                }
                
            }


            string result = makeResponse("SUCCESS", description, response);
            e.Response = result;
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, result);
        }

        /// <summary>
        /// The navigation actions take no parameters. Each sends a fixed command string on
        /// BixbyUpdatePlaymode and replies SUCCESS whether or not any listener acts on the event.
        /// </summary>
        private void TrackNext(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent TrackNext!");
            EventMediator.Trigger("BixbyUpdatePlaymode", "PlayNext");
            JsonData data = new JsonData();
            data["result_code"] = "SUCCESS";
            Logger.E("Mycontent TrackNext response: " + data.ToString());
            e.Response = data.ToJson();
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, data.ToJson());
        }

        private void TrackPrevious(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent TrackPrevious!");
            EventMediator.Trigger("BixbyUpdatePlaymode", "PlayPrevious");
            JsonData data = new JsonData();
            data["result_code"] = "SUCCESS";
            Logger.E("Mycontent TrackPrevious response: " + data.ToString());
            e.Response = data.ToJson();
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, data.ToJson());
        }

        private void Restart(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent Restart!");
            EventMediator.Trigger("BixbyUpdatePlaymode", "Restart");
            JsonData data = new JsonData();
            data["result_code"] = "SUCCESS";
            Logger.E("Mycontent Restart response: " + data.ToString());
            e.Response = data.ToJson();
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, data.ToJson());
        }
        private void changeUSB(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent changeUSB!");
            if (e == null || e.Parameters == null)
            {
                Logger.E("Mycontent Music e == null || e.Parameters == null");
                return;
            }
            // uniqueKey selects the USB device, and the USBData looked up for it becomes the
            // payload of the BixbyChangeUsb event.
            string key = e.Parameters.GetItem<string>("uniqueKey");
            Logger.E("Mycontent changeUSB key = " + key);
            Tizen.TV.Service.SourceList.USBData usb;
            Tizen.TV.Service.SourceList.SourceList.GetUsbData(key, out usb);
            Logger.E("Mycontent changeUSB devicePath = " + usb.devicePath + " devicetype = " + usb.deviceType);
            EventMediator.Trigger("BixbyChangeUsb", usb);
            JsonData data = new JsonData();
            data["result_code"] = "SUCCESS";
            Logger.E("Mycontent changeUSB response: " + data.ToString());
            e.Response = data.ToJson();
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, data.ToJson());
        }

        private void CloseMycontent(object sender, ActionRequestEventArgs e)
        {
            Logger.E("Mycontent CloseMycontent!");
            // Exit goes through the same event that MyContentsApp binds to onExitApp; the reply is
            // sent after the trigger call returns.
            EventMediator.Trigger("ExitMycontentsProcess", null);
            JsonData data = new JsonData();
            data["result_code"] = "SUCCESS";
            Logger.E("Mycontent changeUSB response: " + data.ToString());
            e.Response = data.ToJson();
            sBixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, data.ToJson());
        }


        /// <summary>
        /// Clears the listed handler entries and the state handler, then disposes the Bixby
        /// instance. It must run after Initialize, since sBixby is null before that.
        /// </summary>
        public void OnTerminate()
        {
            Logger.E("Bixby  OnTerminate");
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.SetRepeat"] = null;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.SetShuffle"] = null;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.TrackPrevious"] = null;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.Restart"] = null;
            sBixby.ActionExecutionRequestedEventHandler["tvMediaControl.changeUSB"] = null;
            sBixby.ActionExecutionRequestedEventHandler["tvLauncher.Close"] = null;
            sBixby.ApplicationStateRequestedEventHandler = null;
            sBixby.Dispose();
        }
    }

    /// <summary>
    /// appFrameWork must be assigned before Run, because OnCreate and the other lifecycle callbacks
    /// call it without a null check.
    /// </summary>
    class MyContentsApp : SAFUIApplication
    {
        View RootView;
        private AppFrameWork appFrameWork;

        /// <summary>
        /// Static because the background task started in Main sets it. OnTerminate destroys the
        /// websocket connection only once this is true.
        /// </summary>
        private static bool isLoadWebSockect = false;
        private Tizen.NUI.Timer timer;
        private BixbyMgr bixby;
        /// <summary>
        /// Bit flags read against the device's ambient type. For example, 5 holds SCREEN (1) and
        /// FRAME_TV (4), so HasFlag(FRAME_TV) is true; ALL sets every non-sign bit.
        /// </summary>
        [Flags]
        private enum AmbientType
        {
            AMBIENT_TYPE_UNDEFINED = 0,
            AMBIENT_TYPE_SCREEN = (1 << 0),
            AMBIENT_TYPE_LPM_DEFAULT = (1 << 1),
            AMBIENT_TYPE_FRAME_TV = (1 << 2),
            AMBIENT_TYPE_ALL = int.MaxValue
        };
        /// <summary>
        /// Tracks the last focus state passed to appFrameWork. It starts true, so an initial focus
        /// gain is not forwarded.
        /// </summary>
        bool isActive = true;

        public MyContentsApp(String title) : base("com.quavilor.tv.mycontents", false, WindowMode.Opaque)
        {
            Logger.E("Mycontents title：" + title);
            EventMediator.SetEventScopeInCurNS(false);
        }

        /// <summary>
        /// Forwards only real transitions. A repeated gain or loss returns early, so FocusIn and
        /// FocusOut calls alternate.
        /// </summary>
        private void onWindowFocusChanged(object sender, Window.FocusChangedEventArgs e)
        {
            Logger.E("[org.tizen.mycontents.cs] WindowFocusChanged e.FocusGained: " + e.FocusGained);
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
        /// Runs once from the timer. A VoiceControl failure is logged and skipped, but within the
        /// Vconf block one failing registration skips the registrations after it.
        /// </summary>
        private unsafe void initializeEvn()
        {
            Logger.E("initializeEvn");

            try
            {
                VoiceControl.Initialize();
            }
            catch (Exception e)
            {
                Logger.E("AppFrameWork onCreate VoiceControl.Initialize error: " + e.Message);
            }

            MagicKey.Init();

            // These two subscriptions sit outside the try blocks, so an exception here propagates
            // to the timer callback.
            Window.Instance.FocusChanged += onWindowFocusChanged;
            Tizen.TV.System.Manager.Deviced.StateChanged += onPowerStateChanged;

            try
            {
                Vconf.NotifyKeyChanged("db/menu_widget/language", this.onLanguageChanged);
                Vconf.NotifyKeyChanged("memory/volt/panel_hide", this.onCECModeChange);
                Tizen.TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
                Vconf.NotifyKeyChanged("db/mycontents/reset", this.onSmartHubReset);
                Vconf.NotifyKeyChanged("db/autodatabackup/userprofile", this.onBRAVATRAFolderChanged);
                Vconf.NotifyKeyChanged("memory/autodatabackup/bravatra_status", this.onBRAVATRAStatusChanged);
            }
            catch (Exception e)
            {
                Logger.E("Using SealVconf for set changeHandler error: " + e.Message);
            }

            Logger.E("initializeEvn is finish");
        }

        /// <summary>
        /// A nonzero reset flag removes the thumbnail cache and writes 0 back. If that write
        /// notifies again, the handler reads 0 and does nothing.
        /// </summary>
        private void onSmartHubReset(IntPtr node, IntPtr userData)
        {
            Logger.E("onSmartHubReset");
            int value = 0;
            Vconf.GetInt("db/mycontents/reset", out value);
            Logger.E(" db/mycontents/reset value : " + value);
            if (value != 0)
            {
                Logger.E("Remove thumbnail cache file");
                ThumbFolderUtil.RemoveThumbnailDir();
                Vconf.SetInt("db/mycontents/reset", 0);
            }
        }

        /// <summary>
        /// Only a value of 1 requests exit; other values are logged and ignored.
        /// </summary>
        private void onCECModeChange(IntPtr node, IntPtr userData)
        {
            Logger.E("onCECModeChange");
            int value = 0;
            Vconf.GetInt("memory/volt/panel_hide", out value);
            Logger.E("onCECModeChange memory/volt/panel_hide value: " + value);
            if (value == 1)
            {
                Logger.E("[AppFrameWork] onCECModeChange to exit mycontents");
                EventMediator.Trigger("ExitMycontentsProcess", null);
            }
        }

        /// <summary>
        /// A menu language change closes the app instead of reloading text. Main sets the culture
        /// from this setting on the next start.
        /// </summary>
        private void onLanguageChanged(IntPtr node, IntPtr userData)
        {
            Logger.E("onLanguageChanged db/menu_widget/language ");
            onExitApp(null);
        }

        private void onBRAVATRAFolderChanged(IntPtr node, IntPtr userData)
        {
            Logger.E("onBRAVATRAFolderChanged db/autodatabackup/userprofile ");
            appFrameWork.BRAVATRAFolderChanged();
        }

        private void onBRAVATRAStatusChanged(IntPtr node, IntPtr userData)
        {
            Logger.E("onBRAVATRAStatusChanged memory/autodatabackup/bravatra_status ");
            appFrameWork.BRAVATRAStatusChanged();
        }

        /// <summary>
        /// Order matters here: the window and root view stay hidden, the root view is handed to
        /// appFrameWork before its OnCreate, and the slower environment setup waits for a 200 ms
        /// timer.
        /// </summary>
        protected override void OnCreate()
        {
            
            Common.StreamLineLog.Start(4, Common.Interop.Streamline.AnnotateColor.Red, "Mycontents.OnCreate");
            Logger.E("Mycontents  base.OnCreate");
            Logger.Start("OnCreate");
            base.OnCreate();
            Window.Instance.Hide();
            Window.Instance.KeyEvent += onWindowInstanceKeyEvent;
            Window.Instance.BackgroundColor = Color.Transparent;
            Logger.E("Mycontents OnCreate");

            // Sized to the design window dimensions and scaled by SCALE_RATIO from the top-left
            // corner, so layouts in design units map onto the real window.
            RootView = new View();
            RootView.Size2D = new Size2D(Global.WINDOW_WIDTH, Global.WINDOW_HEIGHT);
            RootView.ScaleX = Global.SCALE_RATIO;
            RootView.ScaleY = Global.SCALE_RATIO;
            RootView.WidthResizePolicy = ResizePolicyType.FillToParent;
            RootView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            RootView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            Logger.E("Currnt LayoutDirection:" + RootView.LayoutDirection);
            RootView.KeyEvent += OnRootKeyEventHandler;
            Window.Instance.GetDefaultLayer().Add(RootView);
            RootView.BackgroundColor = Color.Transparent;

            RootView.Hide();

            appFrameWork.SetRootParent(RootView);
            appFrameWork.OnCreate();

            bixby = new BixbyMgr();
            bixby.Initialize();

            EventMediator.On("ExitMycontentsProcess", onExitApp);
            Tts.InitTts();

            Logger.E(" add timer to init_env ");
            // initEnvTimerCb returns false, which stops the timer after its first tick, so
            // initializeEvn runs once.
            timer = new Tizen.NUI.Timer(200);
            timer.Tick += initEnvTimerCb;
            timer.Start();

            Logger.E("Mycontents OnCreate finish");

            Logger.End("OnCreate");
            Common.StreamLineLog.End(4);
        }

        /// <summary>
        /// Only key-down events reach MagicKey. Its result is returned so NUI stops propagating a
        /// consumed key, while key-up events always pass on.
        /// </summary>
        public static bool OnRootKeyEventHandler(object source, View.KeyEventArgs e)
        {
            Logger.E("[org.tizen.mycontents] OnRootKeyEventHandler : " + e.Key.KeyPressedName
                                    + " [KeyState] : " + e.Key.State + " [KeyTime] : " + e.Key.Time);

            if (e.Key.State == Key.StateType.Down)
            {
                bool isConsume = MagicKey.ProcessKey(e.Key.KeyPressedName, e.Key.Time);
                return isConsume;
            }
            return false;
        }

        /// <summary>
        /// Diagnostic only: logs the key and the currently focused view and changes nothing.
        /// </summary>
        private void onWindowInstanceKeyEvent(object sender, Window.KeyEventArgs e)
        {
            View focusView = FocusManager.Instance.GetCurrentFocusView();
            if (focusView != null)
            {
                Logger.E("Instance_KeyEvent key name: " + e.Key.KeyPressedName + "  #### status: " + e.Key.State
                    + " @@@  Current focus view name:  " + focusView.Name + "### focus view id: " + focusView.ID);
            }
        }

        private bool initEnvTimerCb(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            Logger.E("org.tizen.mycontents.cs init_env ");
            initializeEvn();
            Logger.E("org.tizen.mycontents.cs init_env  finish");
            return false;
        }

        /// <summary>
        /// Suspend or power-off marks PowerOff, broadcasts OnPowerChange and requests exit. Any
        /// other state exits the same way only when ambient mode is on and the ambient type
        /// includes the FRAME_TV bit.
        /// </summary>
        private void onPowerStateChanged(object sender, Tizen.TV.System.Manager.PowerStateChangedEventArgs e)
        {
            Logger.E("MycontentsOnPowerStateChanged : " + e.CurState);
            if (e.CurState == Tizen.TV.System.Manager.PowerState.SUSPEND ||
                e.CurState == Tizen.TV.System.Manager.PowerState.SUSPEND ||
                e.CurState == Tizen.TV.System.Manager.PowerState.POWEROFF)
            {
                // Set before the exit event so that onExitApp skips restoring the picture mode.
                Global.GetInstance().PowerOff = true;
                EventMediator.Trigger("OnPowerChange", null);
                EventMediator.Trigger("ExitMycontentsProcess", null);
            }
            else
            {
                Tizen.TV.System.Manager.AmbientMode mode = Tizen.TV.System.Manager.Deviced.GetAmbientMode();
                AmbientType curAmbientType = (AmbientType)Tizen.TV.System.Manager.Deviced.GetAmbientType();
                Logger.E("onPowerStateChanged AmbientMode mode :" + mode + "  curAmbientType: " + curAmbientType);

                if (mode == Tizen.TV.System.Manager.AmbientMode.On)
                {
                    if (curAmbientType.HasFlag(AmbientType.AMBIENT_TYPE_FRAME_TV))
                    {
                        Global.GetInstance().PowerOff = true;
                        EventMediator.Trigger("OnPowerChange", null);
                        EventMediator.Trigger("ExitMycontentsProcess", null);
                    }
                }
            }
        }

        /// <summary>
        /// App-control launches go straight to appFrameWork, which handles the launch request.
        /// </summary>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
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
            Common.StreamLineLog.Start(84, Common.Interop.Streamline.AnnotateColor.Red, "OnResume");
            base.OnResume();
            appFrameWork.OnResume();
            Logger.E("[org.tizen.mycontents] OnResume para end");
            Common.StreamLineLog.End(84);
        }

        /// <summary>
        /// base.OnTerminate runs first, then the framework, then the exit listener is removed. The
        /// websocket teardown is wrapped so a failure there is only logged.
        /// </summary>
        protected override void OnTerminate()
        {
            base.OnTerminate();
            Logger.E("OnTerminate para: Destroy");
            appFrameWork.OnTerminate();
            EventMediator.Remove("ExitMycontentsProcess", onExitApp);

            try
            {
                if (isLoadWebSockect)
                {
                    WebsocketConnection.Destroy();
                }
            }
            catch (Exception e)
            {
                Logger.E("OnTerminate para: Destroy e:" + e.Message);
            }
            Logger.E("OnTerminate para: ");
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            base.OnLowMemory(e);
            appFrameWork.OnLowMemory(e);
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            Logger.E("OnLocaleChanged: ");
            // Uses the same locale conversion as Main, before the framework gets the event, so its
            // text lookups use the new culture. A null locale throws inside toLocalLang here.
            TextResources.TextResources.Resources.Culture = new System.Globalization.CultureInfo((toLocalLang(e.Locale)));
            base.OnLocaleChanged(e);
            appFrameWork.OnLocaleChanged(e);
        }

        /// <summary>
        /// Converts a system locale to a .NET culture name: drops everything from the first dot,
        /// remaps a few codes, and turns underscores into hyphens. For example, "en_US.UTF-8"
        /// becomes "en_US" and then "en-US", and "uz_UZ@cyrillic" becomes "uz-Cyrl-UZ". A null
        /// locale throws at Contains.
        /// </summary>
        public static string toLocalLang(string locale)
        {
            Logger.E("toLocalLang syste lang: " + locale);
            if (locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf('.'));
            }

            // Remapped values contain no underscore, so the final Replace leaves them as set; for
            // example, "pa_PK" returns "pa-IN".
            switch (locale)
            {
                case "az_AZ":
                    locale = "az";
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
                default:
                    break;
            }
            return locale.Replace('_', '-');
        }

        /// <summary>
        /// Hides the window first. If any music player is flagged as present, it closes and
        /// destroys the player before calling Exit. Every caller here passes null.
        /// </summary>
        private void onExitApp(object o)
        {
            Logger.E("onExitApp  MyCotnents");
            Window.Instance.Hide();
            if (AppStatus.GetInstance().IsMusicPlayerAppExist ||
                AppStatus.GetInstance().IsContentMusicPlayerExist ||
                AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E("onExitApp stop player!");
                // During power-off the picture mode is left unchanged; otherwise it is set back to
                // normal before the player closes.
                if (!Global.GetInstance().PowerOff)
                {
                    Logger.E("onExitApp SetPictureNormal");
                    Musicplayer.SealStaticApi.SetPictureNormal();
                }
                SealPlayer.Close();
                SealPlayer.Destroy();
            }
            // A failure in Exit is logged and swallowed, so the handler always returns normally.
            try
            {
                Logger.E("onExitApp call Exit");
                Exit();
            }
            catch (Exception e)
            {
                Logger.E(" onExitApp  MyCotnents e:" + e.Message);
            }
            Logger.E("onExitApp end");
        }

        /// <summary>
        /// Starts the websocket load without waiting for it, so Run proceeds while the library
        /// loads. The flag the task sets guards teardown in OnTerminate.
        /// </summary>
        static void Main(string[] args)
        {
            Common.StreamLineLog.Start(1, Common.Interop.Streamline.AnnotateColor.Red, "Mycontents.Main");
            Logger.I("MyContent main function start");

            Logger.Start("Main function");

            Tizen.Tracer.TraceValue(0, "MYCONTENTS:MAIN");
            
            try
            {
                Task.Factory.StartNew(() => {
                    StreamLineLog.Start(2, Common.Interop.Streamline.AnnotateColor.Red, "Mycontents.LoadWebsocketSO");
                    Logger.E("sealaye erformance Test : LoadWebsocketSO IN");
                    WebsocketConnection.LoadWebsocketSO("com.quavilor.tv.mycontents");
                    isLoadWebSockect = true;
                    Logger.E("sealayer Performance Test : LoadWebsocketSO OUT");
                    StreamLineLog.End(2);
                });

                Logger.Start("Main function language start");
                // The culture is set before the app object exists, so resources read during
                // creation already use the menu language.
                string menuLanguage = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
                Logger.Start("Main function language menuLanguage: " + menuLanguage);
                TextResources.TextResources.Resources.Culture = new System.Globalization.CultureInfo((toLocalLang(menuLanguage)));
                Logger.Start("Main function language end");
                

                MyContentsApp myApp = new MyContentsApp("DaliSharpMyContents");
                // Assigned before Run, because the lifecycle callbacks invoked during Run use it.
                myApp.appFrameWork = new AppFrameWork();
                // Blocks until the application's main loop ends. Afterwards the framework
                // reference is dropped and the app is disposed.
                myApp.Run(args);
                Common.StreamLineLog.End(1);
                if (myApp != null)
                {
                    Logger.E("Dispose MyContentsApp");
                    myApp.appFrameWork = null;
                    myApp.Dispose();
                    myApp = null;
                }

                Logger.End("Main function");
            }
            catch (Exception e)
            {
                // Any exception from setup or the main loop is logged, and Main then returns.
                Logger.E("main exception:  " + e.Message);
            }
        }//end main

    }//end MyContentsApp
}//end namespace
