/*
 * Hosts a list of BPIMain modules inside a transparent TV window, forwards each platform lifecycle
 * callback to them, and drives the window's show and hide sequence. Showing and hiding work in two
 * phases. The modules are notified first, and any CoBAHandler module may return a WaitRelease that
 * holds the sequence open. ShowLater or HideLater finishes the work once OnRelease has seen every
 * pending waiter released. Resume is split into pre, mid and post steps, some deferred through
 * FSEventManager, and the interruptResume flag lets a later pause cancel them. The needResume flag
 * lets a resume done early make the next framework OnResume a no-op.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using Tizen.NUI;
using Tizen.Uix.Tts;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.Applications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Threading;
using System.Linq;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Implements ReleaseListener through OnRelease, which completes deferred show and hide steps,
    /// and IChangeValue through the OnChangeValue overloads, which receive Vdb changes for the keys
    /// registered in OnCreate.
    /// </summary>
    internal class NUIApp : TVUIApplication, ReleaseListener, IChangeValue
    {
        /// <summary>
        /// Modules receive every lifecycle call in registration order through apps.ForEach. The
        /// constructor replaces this list with a fresh empty one.
        /// </summary>
        List<BPIMain> apps = new List<BPIMain>();
        /// <summary>
        /// Stays null until OnCreate builds it. ShowLater, the hide paths, StartHide and
        /// SetAutoHide all dereference it.
        /// </summary>
        WindowHider windowHider = null;
        /// <summary>
        /// Set through SetCheckShowStatusHandler. Because it is invoked with ?.Invoke(), a null
        /// handler yields null. OnCreate then treats it as "not shown" and leaves needResume true,
        /// while StartShow treats it as "not false" and goes on to show.
        /// </summary>
        CheckShowStatusHandler ShowStatusHandler = null;
        /// <summary>
        /// Waiters returned by OnShowDelay that are still outstanding. Entries leave only through
        /// OnRelease, and ShowLater runs when the count reaches zero.
        /// </summary>
        List<WaitRelease> listWrShow = new List<WaitRelease>();
        /// <summary>
        /// Waiters returned by OnHideDelay for the current hide. Hide and
        /// HideAfterDisappearFinished clear it before collecting, so only the latest hide's waiters
        /// count.
        /// </summary>
        List<WaitRelease> listWrHide = new List<WaitRelease>();

        /// <summary>
        /// Grabbed once by RegisterKey during OnCreate and released by UnregisterKey in
        /// OnTerminate, so these keys stay grabbed for the whole app lifetime.
        /// </summary>
        private readonly List<KeyValuePair<string, TVKeyGrabModes>> commonKeys = new List<KeyValuePair<string, TVKeyGrabModes>>
        {
            new KeyValuePair<string, TVKeyGrabModes>("Up", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("Left", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("Right", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("Down", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("Return", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("XF86VoiceControl", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("XF86ListHome", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared),
            new KeyValuePair<string, TVKeyGrabModes>("XF86ListEnd", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared)
        };

        /// <summary>
        /// Filled only by GeneratorKeyList from the Vdb "register_keylist" value. It stays empty
        /// when that value is absent.
        /// </summary>
        private List<KeyValuePair<string, TVKeyGrabModes>> supportKeys = new List<KeyValuePair<string, TVKeyGrabModes>>();

        /// <summary>
        /// Grabbed when a resume or StartShow begins, and released when ShowLater completes the
        /// show, on pause, or on StartHide. The key is therefore held only while a show is in
        /// progress.
        /// </summary>
        private readonly List<KeyValuePair<string, TVKeyGrabModes>> blockDuringShowKeys = new List<KeyValuePair<string, TVKeyGrabModes>>
        {
            new KeyValuePair<string, TVKeyGrabModes>("XF86ChannelList", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared)
        };

        /// <summary>
        /// Created only when XF86Exit is listed and the context-manager event has not yet fired. It
        /// polls until that event fires.
        /// </summary>
        private Tizen.NUI.Timer CmTimer = null;

        /// <summary>
        /// Set by OnCreate when the first-screen marker file is missing, and set or cleared by
        /// every app-control launch. A completed post-resume resets it to false.
        /// </summary>
        internal bool IsColdBoot { get; private set; } = false;

        /// <summary>
        /// Starts true. Show sets it false, Hide and HideAfterDisappearFinished set it true.
        /// _OnPause and SetWindowVisible use it to avoid hiding twice.
        /// </summary>
        public bool Hidden { get; private set; } = true;

        /// <summary>
        /// Starts true. _OnResume clears it before scheduling deferred steps, and _OnPause sets it,
        /// so a deferred step that runs after a pause returns without showing.
        /// </summary>
        private bool interruptResume = true;
        /// <summary>
        /// When true, _OnResume resumes the modules but skips the view phases and Show, leaving the
        /// window content hidden.
        /// </summary>
        internal bool keepHideState = false;
        /// <summary>
        /// Chooses the branch in HideLater and the default reason string in SetConfigStrForWall.
        /// Each completed hide path resets it to None.
        /// </summary>
        internal HideReason hideReason = HideReason.None;
        /// <summary>
        /// Cleared after a resume has already run early, in OnCreate or SetWindowVisible. The next
        /// framework OnResume then consumes the flag instead of resuming twice.
        /// </summary>
        private bool needResume = true;
        /// <summary>
        /// Deserialized from the "register_keylist" JSON by GeneratorKeyList. It stays null when
        /// that value is absent.
        /// </summary>
        public RegisterKeyList regKeyList = null;

        /// <summary>
        /// Raised with BPIEvent.Show by ShowLater and with BPIEvent.Hide by the hide paths.
        /// TriggerBpiEvent can also raise any other value.
        /// </summary>
        public event BPIEventDelegate BpiEvent;

        /// <summary>
        /// Uses a transparent window mode, so only the drawn views are visible over whatever lies
        /// beneath.
        /// </summary>
        public NUIApp() : base(Tizen.NUI.NUIApplication.WindowMode.Transparent)
        {
            apps = new List<BPIMain>();
        }

        public static bool FileExist(string str)
        {
            return File.Exists(str);
        }

        /// <summary>
        /// Modules added after OnCreate has run do not receive OnCreate. They get only the
        /// callbacks that follow their registration.
        /// </summary>
        public void RegisterApp(BPIMain app)
        {
            apps.Add(app);
        }

        protected override void OnCreate()
        {
            FSLogger.Error("NUIApp.OnCreate", "OnCreate");
            FSLogger.CheckTime("NUIApp.OnCreate - START", "OnCreate");

            base.OnCreate();
            using (new CheckTime("CT:NUI On Create", "OnCreate"))
            {
                // The window is created hidden. It becomes visible only through SetWindowVisible,
                // which is driven by the hider and other callers.
                windowHider = new WindowHider(Window.Instance, this);
                Window.Instance.BackgroundColor = Color.Transparent;
                Window.Instance.Hide();
                Window.Instance.AddAuxiliaryHint("wm.policy.win.iconify.buffer.flush", "0");
                Window.Instance.AddAuxiliaryHint("wm.policy.win.deiconify.update", "1");
                Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");

                // The flag is true only while the modules run OnCreate and is reset immediately
                // afterwards, so it affects module creation alone.
                GUIDef.ADDITEM_SKIP_ON = true;
                FSLogger.Debug($"ADDITEM_SKIP_ON = {GUIDef.ADDITEM_SKIP_ON}", "OnCreate");
                apps.ForEach(s => s.OnCreate());
                GUIDef.ADDITEM_SKIP_ON = false;
                FSLogger.Debug($"ADDITEM_SKIP_ON = {GUIDef.ADDITEM_SKIP_ON}", "OnCreate");

                // The aux hint is optional. A null value from Vdb means no hardware-window hint is
                // added.
                string auxhint = (string)Singleton<Vdb>.GetInstance().DataCustomKey("aux_hint");
                FSLogger.Debug("AuxHint = " + auxhint, "OnCreate");
                if (auxhint != null)
                {
                    Window.Instance.AddAuxiliaryHint("wm.hwc.window", auxhint);
                }

                // virtual screen setting
                if (GUIDef.THE_WALL_FLAG)
                {
                    FSLogger.Debug("virtualscreen.id = " + GUIDef.WINDOW_VIRTUAL_SCREEN, "OnCreate");
                    Window.Instance.AddAuxiliaryHint("wm.virtualscreen.id", GUIDef.WINDOW_VIRTUAL_SCREEN);
                }

                // GeneratorKeyList must run before RegisterKey so that supportKeys is already
                // populated when the grab happens.
                GeneratorKeyList();
                RegisterKey();

                // Key events stay ignored until _OnResume calls ReceiveKeyEvent, so no input
                // reaches the window before the first resume.
                TVWindow.IgnoreKeyEvent(Window.Instance);

                // Publishes the window size to Vdb. The three listeners then route later ratio and
                // rotation changes into OnChangeValue.
                SetGUIConfig();
                Singleton<Vdb>.GetInstance().RegisterListener("scale_ratio", this);
                Singleton<Vdb>.GetInstance().RegisterListener("scale_ratio_launcher", this);
                Singleton<Vdb>.GetInstance().RegisterListener("rotation", this);
            }
            FSLogger.CheckTime("NUIApp.OnCreate - END", "OnCreate");

            // A cold boot is detected only for first-screen builds, and only when the
            // /tmp/firstscreen_ready marker file has not been created yet.
            if (GUIDef.FIRSTSCREEN_APP)
            {
                if (!File.Exists("/tmp/firstscreen_ready"))
                {
                    FSLogger.Debug("File not created!", "OnCreate");
                    IsColdBoot = true;
                    Singleton.Resolve<ViewController>()?.SetColdBoot(true);
                }
            }
            // If the status handler already reports shown, the full resume runs here. needResume
            // is cleared so that the framework's following OnResume is skipped once.
            if (ShowStatusHandler?.Invoke() == true)
            {
                _OnResume();       // it's for DA case (quickboot again)
                needResume = false;
            }
            else
            {
                needResume = true;
            }
        }

        protected override void OnTerminate()
        {
            // Teardown order: keys are ungrabbed first, then modules terminate, then Vdb listeners
            // are removed, and the base class runs last.
            using (new CheckDeadlock("NUIApp.OnTerminate", "OnTerminate"))
            {
                FSLogger.Error("NUIApp.OnTerminate", "OnTerminate");
                UnregisterKey();
                apps.ForEach(s => s.OnTerminate());

                Singleton<Vdb>.GetInstance().UnregisterListener("scale_ratio", this);
                Singleton<Vdb>.GetInstance().UnregisterListener("scale_ratio_launcher", this);
                Singleton<Vdb>.GetInstance().UnregisterListener("rotation", this);
                base.OnTerminate();
            }
        }

        /// <summary>
        /// Shared resume path used by OnResume, OnCreate and SetWindowVisible. It always enables
        /// key input and grabs blockDuringShowKeys, then takes exactly one of four branches:
        /// hide-kept, cold boot, lite, or normal.
        /// </summary>
        private void _OnResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - START", "_OnResume");
            using (new CheckDeadlock("NUIApp.OnResume", "_OnResume"))
            {
                FSLogger.Error("NUIApp.OnResume", "_OnResume");
                base.OnResume();
                TVWindow.ReceiveKeyEvent(Window.Instance);
                TVWindow.GrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
                Singleton.Resolve<ViewController>()?.SetResumeFlag(true);

                // With keepHideState, no view phase and no Show run. ShowLater therefore never
                // releases blockDuringShowKeys here; only a pause or StartHide does.
                if (keepHideState)
                {
                    FSLogger.Debug("needHideRootView true, Change status to Resume and Don't show view", "_OnResume");
                    apps.ForEach(s => s.OnResume());
                    return;
                }
                else if (IsColdBoot)
                {
                    using (new CheckTime("NUIApp.OnResume.Coldboot", "_OnResume"))
                    {
                        OnPreResume();
                        OnMidResume();
                        OnPostResume();
                        IsColdBoot = false;
                        Singleton.Resolve<ViewController>()?.SetColdBoot(false);
                    }
                }
                else if (GUIDef.TIZEN_LITE_FLAG)
                {
                    // Lite(웨어러블)는 메모리, CPU가 많이 부족해서 효율적으로 개선이 필요

                    using (new CheckTime("NUIApp.OnResume.Lite.1", "_OnResume"))
                    {
                        interruptResume = false;
                        OnPreResume();
                        OnMidResume();
                    }

                    // The deferred step runs later on FSEventManager at high priority. If _OnPause
                    // ran first, it returns early, so Show never happens and IsColdBoot keeps its
                    // value.
                    FSEventManager.Send(
                        obj =>
                        {
                            FSLogger.CheckTime("NUIApp.OnResume.Lite.2", "_OnResume");
                            using (new CheckDeadlock("NUIApp.OnResume.Lite.2", "_OnResume"))
                            {
                                if (interruptResume)
                                {
                                    FSLogger.Debug("OnResume interrupted by OnPause", "_OnResume");
                                    return;
                                }
                                OnPostResume();
                                IsColdBoot = false;
                                Singleton.Resolve<ViewController>()?.SetColdBoot(false);
                            }
                            FSLogger.CheckTime("NUIApp.OnResume - END 3", "_OnResume");
                        },
                        new FSEventManager.Object(null),
                        FSEventManager.Priority.High
                    );
                }
                else // TZ, Mobile
                {
                    using (new CheckTime("NUIApp.OnResume.Normal.1", "_OnResume"))
                    {
                        interruptResume = false;
                        OnPreResume();
                    }

                    FSEventManager.Send(
                        obj =>
                        {
                            FSLogger.CheckTime("NUIApp.OnResume.Normal.2", "_OnResume");
                            using (new CheckDeadlock("NUIApp.OnResume.Normal.2", "_OnResume"))
                            {
                                if (interruptResume)
                                {
                                    FSLogger.Debug("OnResume interrupted by OnPause", "_OnResume");
                                    return;
                                }
                                OnMidResume();
                                OnPostResume();
                                IsColdBoot = false;
                                Singleton.Resolve<ViewController>()?.SetColdBoot(false);
                            }
                            FSLogger.CheckTime("NUIApp.OnResume - END 3", "_OnResume");
                        },
                        new FSEventManager.Object(null),
                        FSEventManager.Priority.High
                    );
                }
            }
            FSLogger.CheckTime("NUIApp.OnResume - END 1", "_OnResume");
        }

        /// <summary>
        /// A skipped call restores needResume to true, so exactly one framework resume is swallowed
        /// after an early resume.
        /// </summary>
        protected override void OnResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - START", "OnResume");
            /*
             *  OnPreResume: apps 이전 처리
             *  OnMidResume: apps.OnResume
             *  OnPostResume: apps 이후 처리
             */
            if (!needResume)
            {
                needResume = true;  // for QB-CD-CB case
            }
            else
            {
                _OnResume();
            }
            FSLogger.CheckTime("NUIApp.OnResume - END 2", "OnResume");
        }

        /// <summary>
        /// Pre phase: the view controller prepares before any module is resumed.
        /// </summary>
        private void OnPreResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - PreResume", "OnPreResume");
            Singleton.Resolve<ViewController>()?.OnPreResume();
        }

        /// <summary>
        /// Mid phase: modules resume before the view controller's mid step, so views can rely on
        /// resumed module state.
        /// </summary>
        private void OnMidResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - MidResume", "OnMidResume");
            apps.ForEach(s => s.OnResume());
            Singleton.Resolve<ViewController>()?.OnMidResume();
        }

        /// <summary>
        /// Post phase: the window is shown, then its resource ID is published through
        /// FSConfigAdapter for other components to read.
        /// </summary>
        private void OnPostResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - PostResume", "OnPostResume");
            using (new CheckDeadlock("NUIApp.OnPostResume", "OnPostResume"))
            {
                FSLogger.Debug("NUIApp.OnPostResume", "OnPostResume");
                Show(); 
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FsWindowId, TVWindow.GetResourceID(Window.Instance));
                FSLogger.Debug($"Window.Instance.GetResourceID() : {TVWindow.GetResourceID(Window.Instance)}", "OnPostResume");
            }
        }

        protected override void OnPause()
        {
            FSLogger.CheckTime("NUIApp.OnPause - START", "OnPause");
            _OnPause();
            FSLogger.CheckTime("NUIApp.OnPause - END", "OnPause");
        }

        /// <summary>
        /// Public, so callers can pause without the framework. interruptResume is set first so that
        /// any deferred resume step still queued will abort.
        /// </summary>
        public void _OnPause()
        {
            using (new CheckDeadlock("NUIApp.OnPause", "_OnPause"))
            {
                FSLogger.Error("NUIApp.OnPause", "_OnPause");

                interruptResume = true;
                Singleton.Resolve<ViewController>()?.SetResumeFlag(false);
                using (new CheckDeadlock("NUIApp.OnPause: UnGrabKeyList", "_OnPause"))
                    TVWindow.UnGrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
                // A hide is triggered only if the window is currently shown, which prevents a
                // second Hide on repeated pauses.
                if(!Hidden)
                {
                    // On the wall, ByPause is recorded only when WALL_STATE's "end" object has
                    // state "Eden", style "PIG" and mode "Tv". For example, end =
                    // {"state":"Eden","style":"PIG","mode":"Tv"} gives ByPause, while a mode of
                    // any other value keeps the current hideReason. A parse error, or a missing
                    // "end" that makes the indexer throw, is caught and leaves tmp_hidereason
                    // false, which also gives ByPause.
                    if(GUIDef.THE_WALL_FLAG)
                    {
                        bool tmp_hidereason = false;
                        try
                        {
                            string state;
                            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WALL_STATE, out state);
                            FSLogger.Debug("WallScreenState " + state, "_OnPause");

                            JToken jsonResult = JObject.Parse(state)?.GetValue("end");
                            tmp_hidereason = jsonResult["state"]?.ToString() != "Eden" ||
                                    jsonResult["style"]?.ToString() != "PIG" ||
                                    jsonResult["mode"]?.ToString() != "Tv";
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(e);
                        }

                        if (!tmp_hidereason) 
                        {
                            hideReason = HideReason.ByPause;
                        }
                    }
                    else
                    {
                        hideReason = HideReason.ByPause;
                    }

                    Hide();
                }

                // Focus is cleared and the modules paused only after the hide is started, and the
                // base OnPause runs last.
                using (new CheckDeadlock("NUIApp.OnPause: ClearFocus", "_OnPause"))
                    FocusManager.Instance.ClearFocus();
                apps.ForEach(s => s.OnPause());
                base.OnPause();
                FSLogger.Error("NUIApp.OnPause - END", "_OnPause");
            }
        }

        /// <summary>
        /// Hidden is set before the modules' OnShow runs. Each CoBAHandler may then return a
        /// waiter. Duplicates are skipped, and the waiter is passed as its own userdata so that
        /// OnRelease can find it in the list.
        /// </summary>
        public void Show()
        {
            Hidden = false;
            apps.ForEach(s => s.OnShow());
            foreach (var app in apps)
            {
                if (app is CoBAHandler handler)
                {
                    WaitRelease wr = handler.OnShowDelay();
                    if (wr != null && !listWrShow.Contains(wr))
                    {
                        wr.SetListener(this, wr);
                        listWrShow.Add(wr);
                    }
                }
            }
            // With no pending waiters, ShowLater runs synchronously. Otherwise it runs from
            // OnRelease when the last waiter is released.
            if (listWrShow.Count == 0)
            {
                ShowLater();
            }
        }

        /// <summary>
        /// The show list is checked before the hide list. For example, two handlers returning wr1
        /// and wr2 give a count of 2: releasing wr1 leaves 1 and does nothing, and releasing wr2
        /// reaches 0 and runs ShowLater. Unknown or null userdata is only logged.
        /// </summary>
        public void OnRelease(object userdata)
        {
            FSLogger.Debug($"OnRelease : {userdata}", "OnRelease");
            WaitRelease wr = userdata as WaitRelease;
            if (wr == null)
            {
                FSLogger.Exception(new Exception("wr is null"), "OnRelease");
                return;
            }
            if (listWrShow.Contains(wr))
            {
                FSLogger.Debug($"listWrShow.Contains. Count:{listWrShow.Count}", "OnRelease");
                listWrShow.Remove(wr);
                if (listWrShow.Count == 0)
                {
                    ShowLater();
                }
            }
            else if (listWrHide.Contains(wr))
            {
                FSLogger.Debug($"listWrHide.Contains. Count:{listWrHide.Count}", "OnRelease");
                listWrHide.Remove(wr);
                if (listWrHide.Count == 0)
                {
                    HideLater();
                }
            }
            else
            {
                FSLogger.Exception(new Exception("any list don't have wr object"), "OnRelease");
            }
        }

        /// <summary>
        /// Callback for StartWithParallaxMotion. It reports "showfinished"/"bydown" to the wall
        /// state and makes sure Hidden is false once the motion ends.
        /// </summary>
        internal void OnParallaxMotionAppearFinished()
        {
            SetConfigStrForWall("showfinished", "bydown");
            FSLogger.Debug($"Hidden={Hidden}", "OnParallaxMotionAppearFinished");
            if (Hidden)
                Hidden = false;

        }

        /// <summary>
        /// The down-key switch is always false in preview-only style. Otherwise it needs the wall
        /// flag and a controller that reports a switch, and a missing controller counts as false.
        /// </summary>
        internal void ShowLater()
        {
            bool switchByDownKey = GUIDef.STYLE_ONLY_PREVIEW ? false : GUIDef.THE_WALL_FLAG && (Singleton.Resolve<ViewController>()?.CheckSwitchByDownKey() ?? false);

            if (switchByDownKey)
                Singleton.Resolve<ViewController>()?.StartWithParallaxMotion(OnParallaxMotionAppearFinished);

            Singleton.Resolve<ViewController>()?.OnShow();
            using (new CheckTime("BPIEvent.Show", "ShowLater"))
            {
                BpiEvent?.Invoke(BPIEvent.Show);
            }

            // Auto-hide starts only after the Show event, so its countdown begins once listeners
            // have been told.
            windowHider.StartAutoHideIfEnabled();

            // The show has completed, so the channel-list key is released again.
            TVWindow.UnGrabKeyList(Window.Instance, blockDuringShowKeys.ToList());

            // View key events are subscribed only when window control is disabled. Both hide paths
            // unsubscribe under the same condition.
            if (!GUIDef.WINDOW_CONTROL_ENABLE)
                Singleton.Resolve<ViewController>()?.SubscribeViewKeyEvent();
        }

        /// <summary>
        /// Variant of Hide used after a disappear animation. When no waiter is pending it completes
        /// the hide itself, with a wall "off" request, auto-hide stop, Hide event and reason reset.
        /// It does not call HideLater or touch needResume. Waiters released later still reach
        /// HideLater through OnRelease.
        /// </summary>
        public void HideAfterDisappearFinished()
        {
            if (!GUIDef.WINDOW_CONTROL_ENABLE)
                Singleton.Resolve<ViewController>()?.UnSubscribeViewKeyEvent();

            Hidden = true;

            using (new CheckDeadlock("NUIApp.HideAfterDisappearFinished, call OnHide for apps", "HideAfterDisappearFinished"))
                apps.ForEach(s => s.OnHide());
            listWrHide.Clear();
            foreach (var app in apps)
            {
                if (app is CoBAHandler handler)
                {
                    WaitRelease wr = handler.OnHideDelay();
                    if (wr != null && !listWrHide.Contains(wr))
                    {
                        wr.SetListener(this, wr);
                        listWrHide.Add(wr);
                        FSLogger.Debug($"listWrHide.Add(wr)={wr}, listWrHide.Count={listWrHide.Count}", "HideAfterDisappearFinished");
                    }
                }
            }
            FSLogger.Debug($"HideAfterDisappearFinished listWrHide.Count={listWrHide.Count}", "HideAfterDisappearFinished");

            if (listWrHide.Count == 0)
            {
                SetConfigStrForWall("off", "none");
                windowHider.StopAutoHide();
                using (new CheckDeadlock("NUIApp.HideAfterDisappearFinished, invoke BPIEvent.Hide", "HideAfterDisappearFinished"))
                    BpiEvent?.Invoke(BPIEvent.Hide);
                hideReason = HideReason.None;
            }
        }

        /// <summary>
        /// Marks the window hidden, notifies the modules and collects hide waiters. HideLater then
        /// runs now if none are pending, or from OnRelease after the last release.
        /// </summary>
        public void Hide()
        {
            if (!GUIDef.WINDOW_CONTROL_ENABLE)
                Singleton.Resolve<ViewController>()?.UnSubscribeViewKeyEvent();
            Hidden = true;

            using (new CheckDeadlock("NUIApp.Hide, call OnHide for apps", "Hide"))
                apps.ForEach(s => s.OnHide());
            listWrHide.Clear();
            foreach (var app in apps)
            {
                if (app is CoBAHandler handler)
                {
                    WaitRelease wr = handler.OnHideDelay();
                    if (wr != null && !listWrHide.Contains(wr))
                    {
                        wr.SetListener(this, wr);
                        listWrHide.Add(wr);
                        FSLogger.Debug($"listWrHide.Add(wr)={wr}, listWrHide.Count={listWrHide.Count}", "Hide");
                    }
                }
            }
            FSLogger.Debug($"Hide listWrHide.Count={listWrHide.Count}", "Hide");
            if (listWrHide.Count == 0)
            {
                HideLater();
            }
            // Hiding always re-arms the resume, so the next framework OnResume runs in full even
            // if an earlier one was skipped.
            needResume = true;
        }

        /// <summary>
        /// A reason of "none" is replaced from hideReason: ByDown gives "bydown", BySelf gives
        /// "byself", and ByPause or None give "byotherapp". For example, SetConfigStrForWall("off")
        /// after a pause writes {"state":"off","reason":"byotherapp"} to WALL_STATE_REQUEST.
        /// </summary>
        public void SetConfigStrForWall(string state, string reason = "none")
        {
            if (reason == "none")
            {
                reason = hideReason == HideReason.ByDown ? "bydown" :
                         (hideReason == HideReason.BySelf ? "byself" : "byotherapp");
            }
            JObject reqparam = new JObject()
            {
                { "state", state },
                { "reason", reason }
            };

            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.WALL_STATE_REQUEST, reqparam.ToString());
            FSLogger.Debug($"[state:{state}][reason:{reason}] Request HIDE", "SetConfigStrForWall");
        }

        /// <summary>
        /// Announces "preoff" before starting the parallax hide. The hider's disappear callback
        /// finishes the hide once the motion ends.
        /// </summary>
        internal void HideWithAnimationForWall()
        {
            SetConfigStrForWall("preoff", "hideani");
            Singleton.Resolve<ViewController>()?.HideWithParallaxMotion(windowHider.OnParallaxMotionDisappearFinished);
            return;
        }

        /// <summary>
        /// On the wall with a set reason, reasons other than ByDown only send "off" and reset; no
        /// Hide event is raised and auto-hide is not stopped. ByDown also stops auto-hide and
        /// raises Hide. In every other case, None and ByPause hide without animation, any other
        /// reason hides with animation, and then auto-hide stops and Hide is raised. For example, a
        /// wall hide after a pause takes the first branch and only sends "off".
        /// </summary>
        internal void HideLater()
        {
            FSLogger.Debug($"HideLater hideReason={hideReason}", "HideLater");

            if (GUIDef.THE_WALL_FLAG && hideReason != HideReason.None)
            {
                if (hideReason != HideReason.ByDown)
                {
                    SetConfigStrForWall("off", "none");
                    hideReason = HideReason.None;
                }
                else
                {
                    SetConfigStrForWall("off", "none");
                    windowHider.StopAutoHide();
                    using (new CheckDeadlock("NUIApp.HideLater, invoke BPIEvent.Hide", "HideLater"))
                        BpiEvent?.Invoke(BPIEvent.Hide);
                    hideReason = HideReason.None;
                }
            }
            else
            {
                if (hideReason == HideReason.None || hideReason == HideReason.ByPause)
                {
                    using (new CheckDeadlock("NUIApp.Hide, HideNoAnimation", "HideLater"))
                    {
                        // This "off" request is reachable only with reason None, because a wall
                        // hide with any other reason takes the first branch.
                        if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                        {
                            SetConfigStrForWall("off", "none");
                        }
                        Singleton.Resolve<ViewController>()?.HideNoAnimation();
                    }
                }
                else
                {
                    Singleton.Resolve<ViewController>()?.HideWithAnimation(windowHider.OnHideFinished);
                }
                windowHider.StopAutoHide();
                using (new CheckDeadlock("NUIApp.Hide, invoke BPIEvent.Hide", "HideLater"))
                    BpiEvent?.Invoke(BPIEvent.Hide);
                hideReason = HideReason.None;
            }
        }
        /// <summary>
        /// Manual show that bypasses the framework resume. If the status handler returns false, it
        /// returns with the keys still grabbed and the resume flag set. Otherwise it runs every
        /// phase synchronously, with no interruption check, and then focuses the launcher.
        /// </summary>
        public void StartShow()
        {
            FSLogger.Debug("StartShow", "StartShow");
            TVWindow.GrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
            Singleton.Resolve<ViewController>()?.SetResumeFlag(true);

            if (ShowStatusHandler?.Invoke() == false)
            {
                FSLogger.Debug("ShowStatus Hide, return", "StartShow");
                return;
            }
            Singleton.Resolve<ViewController>()?.OnPreResume();
            apps.ForEach(s => s.OnResume());
            Singleton.Resolve<ViewController>()?.OnMidResume();
            Singleton.Resolve<ViewController>()?.LoadAccelerator();
            Show();
            Singleton.Resolve<ViewController>()?.FocusToLauncher();
        }

        /// <summary>
        /// Counterpart of StartShow. It releases the show-time key, clears the resume flag and lets
        /// the window hider hide the window.
        /// </summary>
        public void StartHide()
        {
            TVWindow.UnGrabKeyList(Window.Instance, blockDuringShowKeys.ToList());
            Singleton.Resolve<ViewController>()?.SetResumeFlag(false);
            windowHider.Hide(false);
        }

        /// <summary>
        /// Each listed key becomes a Topmost|Shared grab in supportKeys. XF86Exit on a non-wall
        /// build is treated specially. If the context-manager event has already fired (WaitEvent
        /// with a zero timeout returns 0), the key is skipped. Otherwise it is grabbed, and a 500
        /// timer polls until the event fires, then ungrabs it.
        /// </summary>
        private void GeneratorKeyList()
        {
            string strRegKeyList = (string)Singleton<Vdb>.GetInstance().DataCustomKey("register_keylist");
            FSLogger.Debug(strRegKeyList, "GeneratorKeyList");

            if (strRegKeyList != null)
            {
                var data = JObject.Parse(strRegKeyList);
                regKeyList = data.ToObject<RegisterKeyList>();

                foreach (string key in regKeyList?.key_list)
                {
                    FSLogger.Debug("key=" + key, "GeneratorKeyList");
                    if (key == "XF86Exit" && !GUIDef.THE_WALL_FLAG)
                    {
                        if (Lwipc.WaitEvent("/tmp/context-mgr_ready", 0) != 0) // 읽기 구독 결과 0(성공), 1(실패)
                        {
                            FSLogger.Error("/tmp/context-mgr_ready is not ready -> grep exit key!", "GeneratorKeyList");
                            CmTimer = new Tizen.NUI.Timer(500);
                            // Returning true keeps the timer ticking. Returning false stops it
                            // after the single ungrab.
                            CmTimer.Tick += (object source, Tizen.NUI.Timer.TickEventArgs e) =>
                            {
                                if (Lwipc.WaitEvent("/tmp/context-mgr_ready", 0) != 0) // 읽기 구독 결과 0(성공), 1(실패)
                                {
                                    return true;
                                }
                                FSLogger.Error("/tmp/context-mgr_ready is ready -> ungrep exit key!", "GeneratorKeyList");
                                TVWindow.UnGrabKey(Window.Instance, "XF86Exit", TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared);
                                return false;
                            };
                            CmTimer.Start();
                        }
                        else
                        {
                            continue;
                        }
                    }
                    supportKeys.Add(new KeyValuePair<string, TVKeyGrabModes>(key, TVKeyGrabModes.Topmost | TVKeyGrabModes.Shared));
                }
            }
        }

        /// <summary>
        /// ToList passes a copy, so the grab call never receives the field lists themselves.
        /// </summary>
        private void RegisterKey()
        {
            TVWindow.GrabKeyList(Window.Instance, commonKeys.ToList());
            TVWindow.GrabKeyList(Window.Instance, supportKeys.ToList());
        }

        /// <summary>
        /// Mirrors RegisterKey. It also ungrabs a conditionally added XF86Exit if the timer has not
        /// already done so.
        /// </summary>
        private void UnregisterKey()
        {
            TVWindow.UnGrabKeyList(Window.Instance, commonKeys.ToList());
            TVWindow.UnGrabKeyList(Window.Instance, supportKeys.ToList());
        }

        /// <summary>
        /// Modules react first, then the view controller is flagged for low memory, and the base
        /// handler runs last.
        /// </summary>
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            FSLogger.Error("NUIApp.OnLowMemory", "OnLowMemory");
            apps.ForEach(s => s.OnLowMemory());
            Singleton.Resolve<ViewController>()?.SetLowMemory(true);
            base.OnLowMemory(e);
        }

        /// <summary>
        /// The base class runs before the modules. A null Locale passes null through to each
        /// module.
        /// </summary>
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            FSLogger.Error("NUIApp.OnLocaleChanged", "OnLocaleChanged");
            base.OnLocaleChanged(e);
            apps.ForEach(s => s.OnLocaleChanged(e.Locale?.ToString()));
        }

        /// <summary>
        /// Copies the extra data into a string dictionary, updates hideReason and cold-boot state,
        /// resolves the caller ID, and notifies the controller and then the modules. Finally it
        /// blocks until the viewer signals or the wait times out.
        /// </summary>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            FSLogger.Error("NUIApp.OnAppControlReceived", "OnAppControlReceived");
            base.OnAppControlReceived(e);

            AppControlEventArgs param = new AppControlEventArgs();
            AppControl.ExtraDataCollection control = ((AppControl)e.ReceivedAppControl).ExtraData;
            param.control = new Dictionary<string, string>();
            foreach (string key in control.GetKeys())
            {
                control.TryGet(key, out string value);
                FSLogger.Debug($"=========> {key}, {value}", "OnAppControlReceived");
                param.control.Add(key, value);
            }

            FSLogger.Debug($"CheckSwitchByDownKey={Singleton.Resolve<ViewController>()?.CheckSwitchByDownKey()}", "OnAppControlReceived");
            // A "tnc_show" value of "1" combined with a down-key switch clears any pending hide
            // reason, so the next hide uses the no-reason path.
            if (param.control.GetOrDefault("tnc_show", null) == "1" && (Singleton.Resolve<ViewController>()?.CheckSwitchByDownKey() ?? false))
            {
                hideReason = HideReason.None;
            }

            string launchTypeValue = param.control.GetOrDefault("entry_point", null);

            // Every app control overwrites the cold-boot state. Only entry_point "booting" or
            // "cold_booting" sets it, and any other value, including a missing key, clears it.
            if (launchTypeValue == "booting" || launchTypeValue == "cold_booting")
            {
                IsColdBoot = true;
                Singleton.Resolve<ViewController>()?.SetColdBoot(true);
            }
            else
            {
                IsColdBoot = false;
                Singleton.Resolve<ViewController>()?.SetColdBoot(false);
            }
            // The caller ID comes from the first element when the previous-app key is a
            // collection, from its string value when it is not. The launcher's CallerApplicationId
            // is used when the collection read fails or the key is missing.
            if (e.ReceivedAppControl.ExtraData.IsCollection("__TVCONTEXT_PREV_APP__") == true)
            {
                if (e.ReceivedAppControl.ExtraData.TryGet("__TVCONTEXT_PREV_APP__", out IEnumerable<string> bstrValue))
                {
                    param.CallerAppId = bstrValue.FirstOrDefault();
                }
                else
                {
                    param.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                }
            }
            else
            {
                try
                {
                    param.CallerAppId = e.ReceivedAppControl.ExtraData.Get<string>("__TVCONTEXT_PREV_APP__");
                }
                catch (KeyNotFoundException)
                {
                    param.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                }
            }

            param.receivedApp = e.ReceivedAppControl;
            Singleton.Resolve<ViewController>()?.OnAppControlReceived();
            apps.ForEach(s => s.OnAppControlReceived(param));

            using (new CheckTime("CT:WaitForTvViewer", "OnAppControlReceived"))
            {
                WaitForTvViewer();
            }
        }

        /// <summary>
        /// Waits up to the 10000 timeout for the /tmp/cb_show event. A nonzero result is only
        /// logged, and execution continues either way.
        /// </summary>
        private void WaitForTvViewer()
        {
            using (new CheckDeadlock("Wait for TvViewer ready", "WaitForTvViewer"))
            {
                if (Lwipc.WaitEvent("/tmp/cb_show", 10000) != 0)
                {
                    FSLogger.Error("tv-viewer(/tmp/cb_show) file not created.", "WaitForTvViewer");
                }
            }
        }

        /// <summary>
        /// Showing raises the window and disables auto-hide when keepVisible is set. With
        /// keepVisible and the power state On, the resume runs now and the next framework OnResume
        /// is swallowed. Hiding on the wall first drops the views without animation, then hides the
        /// window, and calls Hide only if it is still shown.
        /// </summary>
        public void SetWindowVisible(bool visible, bool keepVisible)
        {
            FSLogger.Debug($"visible={visible}, keepVisible={keepVisible}", "SetWindowVisible");
            if (visible)
            {
                Window.Instance.Show();
                Window.Instance.Raise();
                windowHider.SetAutoHideEnabled(!keepVisible);
                // boot-manager 화면이 resume 되므로, 잠시 resume 상태를 유지시킨다.
                PowerManager pm = new PowerManager();
                if(keepVisible && pm.PowerState() == PowerManager.State.On)   // CB처럼(pm.PowerState=NORMAL) 화면 전환이 일어나면 안됌
                {
                    _OnResume();
                    needResume = false;
                }
            }
            else
            {
                // hide with no animation
                if(GUIDef.THE_WALL_FLAG)
                {
                    Singleton.Resolve<ViewController>()?.HideNoAnimation();
                }
                Window.Instance.Hide();
                if (!Hidden) Hide();
            }
        }

        public void TriggerBpiEvent(BPIEvent e)
        {
            BpiEvent?.Invoke(e);
        }

        public int WindowID()
        {
            return TVWindow.GetResourceID(Window.Instance);
        }

        public void SetCheckShowStatusHandler(CheckShowStatusHandler handler)
        {
            ShowStatusHandler = handler;
        }
        /// <summary>
        /// Publishes the configured window size to Vdb under the "window_width" and "window_height"
        /// keys.
        /// </summary>
        private void SetGUIConfig()
        {
            Singleton<Vdb>.GetInstance().SetCustomKey("window_width", GUIDef.WINDOW_WIDTH);
            Singleton<Vdb>.GetInstance().SetCustomKey("window_height", GUIDef.WINDOW_HEIGHT);
        }

        internal void SetAutoHide(bool enable)
        {
            windowHider.SetAutoHideEnabled(enable);
        }

        /// <summary>
        /// Re-reads the value from Vdb instead of using the value argument, casts it to the GUIDef
        /// type, and reapplies ratio and rotation to the views. Keys other than these three are
        /// ignored.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            switch (key)
            {
                case "scale_ratio":
                    {
                        GUIDef.SCALE_RATIO_FOR_ACCELERATOR = (float)Singleton<Vdb>.GetInstance().DataCustomKey("scale_ratio");
                        Singleton.Resolve<ViewController>()?.ApplyRatioToView();
                        break;
                    }
                case "scale_ratio_launcher":
                    {
                        GUIDef.SCALE_RATIO_FOR_LAUNCHER = (float)Singleton<Vdb>.GetInstance().DataCustomKey("scale_ratio_launcher");
                        Singleton.Resolve<ViewController>()?.ApplyRatioToView();
                        break;
                    }
                case "rotation":
                    {
                        GUIDef.ROTATION = (int)Singleton<Vdb>.GetInstance().DataCustomKey("rotation"); ;
                        Singleton.Resolve<ViewController>()?.ApplyRatioToView();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Empty because no string-keyed Vdb value is registered here. The IChangeValue interface
        /// requires this overload.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {

        }
        /// <summary>
        /// Empty for the same reason: no integer-keyed Vdb value is registered, and the interface
        /// requires the overload.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {

        }
        /// <summary>
        /// None is the resting value that every completed hide restores. _OnPause sets ByPause, and
        /// ByDown and BySelf select the down-key and self reason strings and the HideLater
        /// branches.
        /// </summary>
        internal enum HideReason
        {
            BySelf,
            ByDown,
            ByPause,
            None
        }
    } // NUIApp End
}
