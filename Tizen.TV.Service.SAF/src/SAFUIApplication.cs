/*
 * Extends the TV NUI application lifecycle with window-focus tracking, per-app menu disabling
 * through Settings, and startup of the Seal websocket connection. OnCreate gets the UI task
 * scheduler, starts Seal if bInitSeal is set, subscribes to window focus changes when window
 * events are handled, and turns on audio feedback. Focus changes go through SAFWinFocusIn/Out,
 * which use isWinFocusGained to ignore repeated events, save and restore the focused view through
 * SAFFocusMgr, and call the virtual OnWindowFocusIn/Out hooks. Resume and pause apply or lift the
 * menu list given to SetConfig, and terminate unsubscribes and destroys the Seal connection.
 */
using System;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

using LitJson;

using Tizen.TV.Service.Settings;
using Tizen.TV.Service.Seal;

/// <summary>
/// class SafUIApplication extend from TVUIApplication
/// use event to implement OnWindowFoucsIn/Out
/// </summary>

namespace Tizen.TV.Service.SAF
{
    public class SAFUIApplication : TVUIApplication
    {
        /// <summary>
        /// SetSealInitCallback raises this with isReady set to true when the Seal connection calls
        /// back after init.
        /// </summary>
        public delegate void SealEventHandler(object sender, bool isReady);
        /// <summary>
        /// Set by the constructor; when false OnCreate skips SAFInitSeal, so this class never
        /// raises SealReadyEvent.
        /// </summary>
        bool bInitSeal;
        SealEventHandler sealReadyCallbacks;

        /// <summary>
        /// Starts true, so a focus-in before any focus-out is ignored; the restore path runs only
        /// for a focus-in that follows a focus-out.
        /// </summary>
        bool isWinFocusGained = true;

        /// <summary>
        /// Falls back to the running app's id when null is passed; Settings uses it as the owner of
        /// disabled items, and OnTerminate checks it.
        /// </summary>
        string PKGName;
        /// <summary>
        /// Null until SetConfig gets a string array for DISABLE_MENU; while it is null, disableMenu
        /// does nothing.
        /// </summary>
        string[] menuItems = null;

        /// <summary>
        /// to remove "onWindowFoucsIn" "onWindowFoucsOut" on start of app
        /// </summary>
        bool isHdlWindowEvt = true;


        public SAFUIApplication(string appName, bool initSeal = true, WindowMode windowMode = WindowMode.Opaque) : base(windowMode)
        {
            SAFLogger.Log("SAFUIApplication init, appName = " + appName);
            SAFLogger.Log("SAF Version is:" + SAFDescription.VERSION);
            bInitSeal = initSeal;
            PKGName = appName ?? ApplicationInfo.ApplicationId;
        }

        /// <summary>
        /// The app's own id names it; handleWindowEvent is the WINDOW_EVT setting.
        /// </summary>
        public SAFUIApplication(bool initSeal, bool handleWindowEvent, WindowMode windowMode) : this(null, initSeal, windowMode)
        {
            // Replaces the field's default of true; it has to be set here because OnCreate decides
            // from it whether to subscribe to focus events.
            isHdlWindowEvt = handleWindowEvent;
        }

        protected override void OnPreCreate()
        {
            base.OnPreCreate();
        }

        /// <summary>
        /// A value of the wrong runtime type is ignored and the earlier setting stays. WINDOW_EVT
        /// changes the focus subscription only if it is set before OnCreate. A DISABLE_MENU list is
        /// applied at the next resume or focus-in.
        /// </summary>
        public void SetConfig(AppConfigType type, Object value)
        {
            SAFLogger.Log("type = " + type + ", value = " + value);
            switch (type)
            {
                case AppConfigType.DISABLE_MENU:
                    SAFLogger.Log("typeof(value) = " + value?.GetType());
                    if (value is string[])
                    {
                        menuItems = value as string[];
                    }
                    break;
                case AppConfigType.WINDOW_EVT:
                    if (value is bool)
                    {
                        isHdlWindowEvt = (bool)value;
                    }
                    break;
            }
        }

        protected override void OnCreate()
        {
            SAFLogger.Log("onCreate");
            base.OnCreate();

            // Called here, on the UI thread, so the scheduler exists before SAFInitSeal and
            // ThreadMgr ask for it.
            UITaskSchedulerService.Instance.GetUITaskScheduler();

            if (bInitSeal)
            {
                SAFInitSeal();
            }

            if (isHdlWindowEvt)
            {
                Window.Instance.FocusChanged += OnWinFocusChanged;
            }

            AudioFeedback.Instance.StateAudioFeedbackEnable = true;

            Window.Instance.AddAuxiliaryHint("wm.policy.win.iconify.buffer.flush", "0");
        }

        private void OnWinFocusChanged(object sender, Window.FocusChangedEventArgs e)
        {
            SAFLogger.Log("OnWinFocusChanged, e.FocusGained = " + e.FocusGained);
            if (e.FocusGained)
            {
                SAFLogger.Log("Window focus in");
                SAFWinFocusIn();
            }
            else
            {
                SAFLogger.Log("Window focus out");
                SAFWinFocusOut();
            }

        }

        /// <summary>
        /// Applies the disabled menu list again, then restores the view saved by SAFWinFocusOut,
        /// but only if nothing holds focus now, before the subclass hook runs.
        /// </summary>
        private void SAFWinFocusIn()
        {
            SAFLogger.Log("Window focus in");
            if (isWinFocusGained)
            {
                SAFLogger.Log("Window is already focusIn, nothing");
            }else
            {
                disableMenu();

                View lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
                if (lastFocusedView == null)
                {
                    SAFLogger.Log("lastFocuedView = " + SAFFocusMgr.GetInstance().DeactiveFocusedView);
                    SAFFocusMgr.GetInstance().SetFocus(SAFFocusMgr.GetInstance().DeactiveFocusedView);
                }
                else
                {
                    SAFLogger.Log("exist focused view when window focus in");
                }
                OnWindowFocusIn();

                isWinFocusGained = true;
            }           
        }

        /// <summary>
        /// Saves the focused view before calling OnWindowFocusOut and clears focus only afterwards,
        /// so the hook can still see the current focus.
        /// </summary>
        private void SAFWinFocusOut()
        {
            SAFLogger.Log("Window focus out");
            if (!isWinFocusGained)
            {
                SAFLogger.Log("Window is already focusOut, nothing");
            }
            else
            {
                SAFFocusMgr.GetInstance().DeactiveFocusedView = SAFFocusMgr.GetInstance().GetFocus();
                OnWindowFocusOut();
                SAFFocusMgr.GetInstance().ClearFocus();

                isWinFocusGained = false;
            }
        }

        /// <summary>
        /// Works with OnPause: resume disables the configured items again, and pause removes every
        /// item disabled under PKGName.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            disableMenu();
        }

        protected override void OnPause()
        {
            base.OnPause();
            enableMenu();
        }

        protected override void OnTerminate()
        {
            SAFLogger.Log("OnTerminate");
            base.OnTerminate();

            // Uses the same condition as the subscription in OnCreate.
            if (isHdlWindowEvt)
            {
                Window.Instance.FocusChanged -= OnWinFocusChanged;
            }

            SAFLogger.D("will destroy seal's websocket connection");

            // The Seal connection is destroyed for every package except those whose lowercased
            // name contains "mycontent".
            if(PKGName.ToLower().Contains("mycontent") == false) {
                Log.Debug("sealayer", "seal Test : OnTerminate IN");
                WebsocketConnection.Destroy();
                Log.Debug("sealayer", "seal Test : OnTerminate OUT");
            } else {
                Log.Debug("sealayer", "seal Test : Mycontent Terminate!!!");
            }
        }

        private void disableMenu()
        {
            SAFLogger.Log("");
            // Needs both a menu list and an owner name, since Settings stores the disabled items
            // per app.
            if (menuItems != null &&PKGName != null)
            {
                SAFLogger.Log("will disable menu items[count: " + menuItems.Length + "] = " + menuItems.ToString());
                Settings.Settings.DisableItemsByList(menuItems, menuItems.Length,PKGName);
            }
        }

        private void enableMenu()
        {
            SAFLogger.Log("");
            if (PKGName != null)
            {
                Settings.Settings.RemoveDisabledItemsByAppname(PKGName);
            }
        }



        //进入到应用中
        public virtual void OnWindowFocusIn()
        {
            SAFLogger.Log("safBase windowFocusIn");
        }

        //由应用退出
        public virtual void OnWindowFocusOut()
        {
            SAFLogger.Log("safBase windowFocusOut");
        }

        private void SAFInitSeal()
        {
            SAFLogger.Log("InitSeal task start");
            // Runs on the UI thread, before OnCreate returns (a subclass may call Seal right after
            // base.OnCreate), passing the UI scheduler and thread to the connection before init so
            // that its callbacks can be marshalled back; init only starts the connect timer.
            {
                WebsocketConnection.SetScheduler(UITaskSchedulerService.Instance.GetUITaskScheduler(),
                UITaskSchedulerService.Instance.GetUIThread());
                // The callback is registered before init, so it is in place when the connect timer
                // starts.
                WebsocketConnection.SetCallback("SetSealInitCallback", SetSealInitCallback);
                WebsocketConnection.init();
            }
        }

        /// <summary>
        /// The JSON payload is not read; every call is treated as a ready notification.
        /// </summary>
        private string SetSealInitCallback(JsonData InValue)
        {
            SAFLogger.Log("SetSealInitCallback IN");

            // With no subscribers the notification is dropped.
            sealReadyCallbacks?.Invoke(this, true);

            return "";
        }

        /// <summary>
        /// register/unregister callBack
        /// </summary>
        public event SealEventHandler SealReadyEvent
        {
            // The accessors forward to the private delegate that SetSealInitCallback invokes. A
            // handler added after the ready notification is not called for that notification.
            add
            {
                sealReadyCallbacks += value;
            }
            remove
            {
                sealReadyCallbacks -= value;
            }
        }




    }
}
