/*
 * Runs the TV UI application lifecycle and passes each platform callback on to the registered
 * BPIMain instances and to the ViewController resolved from Singleton. OnCreate sets up a hidden
 * transparent window and grabs navigation keys. It then either resumes at once, when
 * CsfsShowController reports Show, or leaves the resume to the next platform OnResume. Resuming
 * runs three stages (pre, mid, post) and ends in Show. Outside cold boot the stages are split by a
 * short await, so an OnPause in between cancels the rest through interruptResume.
 * OnAppControlReceived builds AppControlEventArgs from the launch request and blocks until an
 * external event arrives before handing the request to CsfsShowController.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.System.Framework.Lwipc;

using Tizen.Tv.App.FirstScreen;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;



namespace Tizen.Tv.App.FirstScreen.Presentation.NUI {
    internal class NUIApp: TVUIApplication {
        /// <summary>
        /// Starts true and becomes false after the first cold-boot resume. An app control whose
        /// entry_point is "booting" sets it back to true.
        /// </summary>
        internal bool IsColdBoot {get; private set;} = true;
        /// <summary>
        /// OnPause sets this to true. A non-cold-boot resume clears it before its first stage and
        /// checks it again after its await.
        /// </summary>
        private bool interruptResume = true;
        /// <summary>
        /// When false, the next platform OnResume only sets it to true and does nothing else.
        /// Trace: if OnCreate resumes immediately, it sets flag to false, so the following platform
        /// OnResume is skipped and later ones run _OnResume. If OnCreate does not resume, flag is
        /// true and the first OnResume does the resume.
        /// </summary>
        bool flag = false;
        public bool Hidden { get; private set; } = true;
        /// <summary>
        /// All of these keys are grabbed exclusively in OnCreate and released in OnTerminate.
        /// </summary>
        private readonly List<KeyValuePair<string, TVKeyGrabModes>> keys = new List<KeyValuePair<string, TVKeyGrabModes>>() {
                new KeyValuePair<string, TVKeyGrabModes>("Up",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("Left",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("Right",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("Down",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("Return",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86Back",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86Home",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86VoiceControl",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86Display",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86ListHome",TVKeyGrabModes.Exclusive),
                new KeyValuePair<string, TVKeyGrabModes>("XF86ListEnd",TVKeyGrabModes.Exclusive),
            };
        /// <summary>
        /// Grabbed at the start of each resume and released in Show or OnPause, so it is held only
        /// while a resume is in progress.
        /// </summary>
        private readonly List<KeyValuePair<string, TVKeyGrabModes>> blockDuringShowKeys = new List<KeyValuePair<string, TVKeyGrabModes>>() {
            new KeyValuePair<string, TVKeyGrabModes>("XF86ChannelList",TVKeyGrabModes.Exclusive),
        };
        private List<BPIMain> apps;
        private WindowHider windowHider;
        public event BPIEventDelegate BpiEvent;

        public NUIApp()
            : base(NUIApplication.WindowMode.Transparent)
        {
            apps = new List<BPIMain>();
        }

        /// <summary>
        /// Apps registered after a lifecycle callback has run do not receive that callback.
        /// </summary>
        public void RegisterApp(BPIMain app)
        {
            apps.Add(app);
        }

        protected override void OnCreate() {
            Logger.Error("NUIApp.OnCreate");
            Logger.CheckTime("NUIApp.OnCreate - START");

            base.OnCreate();
            using (new CheckTime("CT:NUI On Create")) {
                // Show, Hide, StartHide and SetWindowVisible all use windowHider, so none of them
                // can be called before OnCreate.
                windowHider = new WindowHider(Window.Instance, this);

                Window.Instance.BackgroundColor = Tizen.NUI.Color.Transparent;
                Window.Instance.Hide();
                Window.Instance.AddAuxiliaryHint("wm.hwc.window", "1");
                Window.Instance.AddAuxiliaryHint("wm.policy.win.iconify.buffer.flush", "0");
                Window.Instance.AddAuxiliaryHint("wm.policy.win.deiconify.update", "1");
                Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
                apps.ForEach(s => s.OnCreate());

                RegisterKey();

                // Key events are not received until _OnResume calls ReceiveKeyEvent. Hide turns
                // them off again.
                TVWindow.IgnoreKeyEvent(Window.Instance);
            }

            Logger.CheckTime("NUIApp.OnCreate - END");

            // Starting applications in an invisible state gives the best boot time.
            // However if launched by AUL, we don't want to wait for something that might not happen
            // e.g. input event while hidden, backcall
            // Therefore we wait to start only if we're not the first thing being shown.
            if (Singleton<CsfsShowController>.GetInstance().CheckShowStatus() == CsfsShowController.ShowStatus.Show)
            {
                // _OnResume is not awaited; it runs synchronously up to its first await, so flag
                // is set before any deferred stage continues.
                _OnResume();
                flag = false;
            }
            else
                flag = true;
        }
        protected override void OnTerminate() {
            using (new CheckDeadlock("NUIApp.OnTerminate")) {
                Logger.Error("NUIApp.OnTerminate");
                // Keys are released before the apps terminate and before the base class shuts
                // down.
                UnregisterKey();
                apps.ForEach(s => s.OnTerminate());
                base.OnTerminate();
            }
        }

        /// <summary>
        /// The method is async void, so callers continue as soon as it reaches its first await. The
        /// stages after that await run later, and OnPause may run in between.
        /// </summary>
        async private void _OnResume() {
            Logger.CheckTime("NUIApp.OnResume - START");
            using (new CheckDeadlock("NUIApp.OnResume")) {
                Logger.Error("NUIApp.OnResume");
                Logger.CheckTime("NUIApp.OnResume");
                base.OnResume();

                TVWindow.ReceiveKeyEvent(Window.Instance);
                TVWindow.GrabKeyList(Window.Instance, blockDuringShowKeys.ToList());

                // Disable async task split for coldboot case only
                if (IsColdBoot) {
                    Logger.CheckTime("NUIApp.OnResume - Coldboot");
                    OnPreResume();
                    OnMidResume();
                    OnPostResume();
                    IsColdBoot = false;
                }
                else if (GUIDef.TIZEN_LITE_FLAG)
                {
                    Logger.CheckTime("NUIApp.OnResume - Normal Lite");
                    interruptResume = false;
                    OnPreResume();
                    OnMidResume();
                    // In the lite path, pre and mid stages have already run. An OnPause during
                    // this delay skips only OnPostResume, and with it Show.
                    await System.Threading.Tasks.Task.Delay(1);
                    if (interruptResume)
                    {
                        Logger.Debug("OnResume interrupted by OnPause");
                        return;
                    }
                    OnPostResume();
                } else {
                    // OnPreResume, OnMidResume, OnPostResume for Normal case
                    Logger.CheckTime("NUIApp.OnResume - Normal");
                    interruptResume = false;
                    OnPreResume();
                    // In the normal path, only the pre stage has run. An OnPause during this delay
                    // skips the apps' OnResume, the mid stage and Show.
                    await System.Threading.Tasks.Task.Delay(1);
                    if (interruptResume) {
                        Logger.Debug("OnResume interrupted by OnPause");
                        return;
                    }
                    OnMidResume();
                    OnPostResume();
                }
            }
            Logger.CheckTime("NUIApp.OnResume - END");
        }
        /// <summary>
        /// Contains no await and only decides, through flag, whether this platform resume should
        /// run _OnResume.
        /// </summary>
        protected override async void OnResume() {
            Logger.CheckTime("NUIApp.OnResume - START");
            if (!flag) {
                flag = true;
            } else {
                _OnResume();
            }
            Logger.CheckTime("NUIApp.OnResume - END");
        }
        private void OnPreResume() {
            Logger.CheckTime("NUIApp.OnResume - PreResume");
            // Resolve returns null when no ViewController is registered, and the null-conditional
            // call then does nothing.
            Singleton.Resolve<ViewController>()?.OnPreResume();
        }
        private void OnMidResume() {
            Logger.CheckTime("NUIApp.OnResume - MideResume");
            apps.ForEach(s => s.OnResume());
            Singleton.Resolve<ViewController>()?.OnMidResume();
        }
        private void OnPostResume() {
            Logger.CheckTime("NUIApp.OnResume - PostResume");
            using (new CheckDeadlock("NUIApp.OnPostResume")) {
                // Show application
                Logger.Debug("NUIApp.OnPostResume");
                Show();
                // The window's resource ID is stored in config under FsWindowId after each show.
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.FsWindowId, TVWindow.GetResourceID(Window.Instance));
                Logger.Debug(String.Format("Window.Instance.GetResourceID() : {0}", TVWindow.GetResourceID(Window.Instance)));
            }
        }

        protected override void OnPause() {
            Logger.CheckTime("NUIApp.OnPause - START");
            using (new CheckDeadlock("NUIApp.OnPause")) {
                Logger.Error("NUIApp.OnPause");
                // Tells any _OnResume waiting at its delay to stop before its remaining stages.
                interruptResume = true;

                using (new CheckDeadlock("NUIApp.OnPause: UnGrabKeyList")) {
                    TVWindow.UnGrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
                }

                // Hide(false) also asks the ViewController to hide without animation. The call is
                // skipped if the app is already hidden.
                if(!Hidden)
                    Hide(false);

                using (new CheckDeadlock("NUIApp.OnPause: ClearFocus")) {
                    FocusManager.Instance.ClearFocus();
                }

                apps.ForEach(s => s.OnPause());
                base.OnPause();
            }
            Logger.CheckTime("NUIApp.OnPause - END");
        }

        public void Show()
        {
            // Hidden is set before apps, the ViewController and BpiEvent subscribers are notified,
            // so all of them already see the shown state.
            Hidden = false;
            apps.ForEach(s => s.OnShow());
            Singleton.Resolve<ViewController>()?.OnShow();

            using (new CheckTime("BPIEvent.Show")) {
                BpiEvent?.Invoke(BPIEvent.Show);
            }

            windowHider.StartAutoHideIfEnabled();
            // Releases the ChannelList key that was grabbed when the resume began.
            TVWindow.UnGrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
        }
        /// <summary>
        /// When hidenBySelf is true, only ViewController.HideNoAnimation is skipped. Hidden, key
        /// events, the apps, auto-hide and BpiEvent are handled in both cases.
        /// </summary>
        public void Hide(bool hidenBySelf = false)
        {
            TVWindow.IgnoreKeyEvent(Window.Instance);
            Hidden = true;
            if (!hidenBySelf) {
                using (new CheckDeadlock("NUIApp.Hide, HideNoAnimation")) {
                    Singleton.Resolve<ViewController>()?.HideNoAnimation();
                }
            }
            using (new CheckDeadlock("NUIApp.Hide, call OnHide for apps")) {
                apps.ForEach(s => s.OnHide());
            }
            windowHider.StopAutoHide();
            using (new CheckDeadlock("NUIApp.Hide, invoke BPIEvent.Hide")) {
                BpiEvent?.Invoke(BPIEvent.Hide);
            }
        }
        public void StartHide()
        {
            windowHider.Hide();
        }

        private void RegisterKey() {
            TVWindow.GrabKeyList(Window.Instance, keys.ToList());
        }

        private void UnregisterKey() {
            TVWindow.UnGrabKeyList(Window.Instance, keys.ToList());
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            Logger.Error("NUIApp.OnLowMemory");
            apps.ForEach(s => s.OnLowMemory());
            // Sets the low-memory flag on the ViewController after the apps have been notified.
            Singleton.Resolve<ViewController>()?.SetLowMemory(true);
            base.OnLowMemory(e);
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            Logger.Error("NUIApp.OnLocaleChanged");
            base.OnLocaleChanged(e);
            // The locale string is null when e.Locale is null.
            apps.ForEach(s => s.OnLocaleChanged(e.Locale?.ToString()));
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            Logger.Error("NUIApp.OnAppControlReceived");
            base.OnAppControlReceived(e);

            AppControlEventArgs arg = new AppControlEventArgs();
            AppControl.ExtraDataCollection data = e.ReceivedAppControl.ExtraData;
            arg.control = new Dictionary<string, string>();
            foreach (var key in data.GetKeys())
            {
                data.TryGet(key, out string value);
                Logger.Debug("=========> " + key + ", " + value);
                // Keys come from GetKeys, and each one is added once.
                arg.control.Add(key, value);
            }

            if(arg.control.GetOrDefault<String, String>("entry_point") == "booting") {
                // Marks cold boot so that the next _OnResume runs all three stages without
                // yielding.
                IsColdBoot = true;
                Singleton.Resolve<ViewController>()?.SetColdBoot(true);
            } else {
                // Leave boot flag as it is for OnPause->OnResume case
                // OnDestroy doesn't get called between those, so boot flag would be preserved.
            }

            // The caller ID is chosen in this order: the first element of the collection extra,
            // then the string extra, then CallerApplicationId if the extra is missing or TryGet
            // fails. An empty collection gives null.
            if (e.ReceivedAppControl.ExtraData.IsCollection("__TVCONTEXT_PREV_APP__"))
            {
                if (e.ReceivedAppControl.ExtraData.TryGet("__TVCONTEXT_PREV_APP__", out IEnumerable<string> people) == true)
                {
                    arg.CallerAppId = people.FirstOrDefault();
                }
                else
                {
                    arg.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                }
            }
            else
            {
                try
                {
                    arg.CallerAppId = e.ReceivedAppControl.ExtraData.Get<string>("__TVCONTEXT_PREV_APP__");
                }
                catch (KeyNotFoundException)
                {
                    arg.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                }
            }
            // receivedApp is set only for reply requests and keeps its default value otherwise.
            if (e.ReceivedAppControl.IsReplyRequest)
            {
                arg.receivedApp = e.ReceivedAppControl;
            }

            Singleton.Resolve<ViewController>()?.OnAppControlReceived();
            apps.ForEach(s => s.OnAppControlReceived(arg));
            // This blocks the callback, so CsfsShowController receives arg only after the event
            // has been signalled.
            using (new CheckTime("CT:WaitForTvViewer")) {
                WaitForTvViewer();
            }

            Singleton<CsfsShowController>.GetInstance().OnAppControlReceived(arg);
        }

        private void WaitForTvViewer()
        {
            // Lwipc.WaitEvent can break out due to other lock or event, so wait in a loop
            while (Lwipc.WaitEvent("/tmp/cb_show", 10000) != 0)
            {
                Logger.Debug("Waiting for tv-viewer(/tmp/cb_show)...");
            }
        }

        /// <summary>
        /// Making the window visible also raises it, and enables auto-hide unless keepVisible is
        /// set. Hiding it changes neither Hidden nor the auto-hide state.
        /// </summary>
        public void SetWindowVisible(Boolean visible, Boolean keepVisible) {
            if (visible) {
                Tizen.NUI.Window.Instance.Show();
                Tizen.NUI.Window.Instance.Raise();
                windowHider.SetAutoHideEnabled(!keepVisible);
            }
            else
                Tizen.NUI.Window.Instance.Hide();
        }

        /// <summary>
        /// Lets other code raise any BPIEvent to the same subscribers that Show and Hide notify.
        /// </summary>
        public void TriggerBpiEvent(BPIEvent e) {
            BpiEvent?.Invoke(e);
        }
    }
}
