/*
 * Decides whether the first-screen window is shown or hidden. The decision is driven by
 * app-control requests, power changes, the wizard-mode setting, a retry timer and registered check
 * handlers. OnAppControlReceived runs CheckShowStatus, which is a fixed chain of hide conditions
 * that ends in Show, and applies the result through SetWindowVisible. SetWindowVisible always
 * forces the window hidden while ambient mode is on. A DelayedShow result restarts the timer, so
 * OnTimer repeats the check until it yields Show. Entering standby can start a background thread
 * that forces the window visible after a delay, and a ShowFinished event later writes a ready
 * marker file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using ITimer = Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer;
using Tizen.TV.System.Manager;

namespace Tizen.Tv.App.FirstScreen
{
    /// <summary>
    /// Single instance that acts as listener for the timer, the power manager, config changes and
    /// BPI events. Every registration is made in the private constructor and undone in the
    /// finalizer.
    /// </summary>
    public class CsfsShowController : Singleton<CsfsShowController>, ITimer,
                                      PowerManager.IListener, IConfigStrListener, OnBPIListener
    {
        /// <summary>
        /// Milliseconds to wait after ShowFinished before the /tmp/firstscreen_ready marker
        /// file is created.
        /// </summary>
        private static readonly uint CSFS_READY_DELAY = 5000;
        /// <summary>
        /// Interval in milliseconds of the retry timer used for a DelayedShow result.
        /// </summary>
        private static readonly uint TIMER_DELAY = 200;
        /// <summary>
        /// Window in milliseconds after the last app control during which a WizardMode change to
        /// OFF schedules a delayed show.
        /// </summary>
        private static readonly uint APPCONTROL_DELAY = 3000;
        /// <summary>
        /// Milliseconds the standby thread sleeps before forcing the window visible.
        /// </summary>
        private static readonly int STANDBY_SHOW_DELAY = 1000;

        BPIBase bpi;
        private CSTimer timer = null;
        /// <summary>
        /// True until the first app control has been handled; CheckShowStatus treats that first
        /// request as a cold boot.
        /// </summary>
        private bool isFirstAppControl = true;
        /// <summary>
        /// Set when power enters Standby. It is cleared on power On or by any app control, and it
        /// gates both the standby show and the instant-on case.
        /// </summary>
        private bool isStanbyMode = false;
        /// <summary>
        /// Entry point from the most recent app control that carried one. It persists, so timer
        /// checks made without an app control reuse it.
        /// </summary>
        private string lastEntryPoint = null;
        /// <summary>
        /// Time of the last handled app control, compared against APPCONTROL_DELAY in
        /// OnPnpModeChanged.
        /// </summary>
        private DateTime lastAppControlTime = DateTime.Now;
        /// <summary>
        /// Non-null while a standby show thread is pending, which keeps a second thread from
        /// starting until ForceToShow clears it.
        /// </summary>
        private Thread thShowAfterThread = null;

        public enum ShowStatus
        {
            Hide,
            Show,
            DelayedShow
        }

        private PowerManager powerManager = null;
        /// <summary>
        /// Handlers are held weakly, so registering does not keep their owners alive. Collected
        /// entries are skipped in CheckShowStatus and pruned on unregister.
        /// </summary>
        private List<WeakReference<CheckShowHandler>> listHandler = new List<WeakReference<CheckShowHandler>>();

        private CsfsShowController()
        {
            bpi = BPI.GetInstance();
            bpi.RegisterEvent(this);

            // The timer calls back OnTimer on this instance and is started only by
            // RegisterDelayedShow.
            timer = bpi.GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);

            // Only WizardMode is registered here, which is why OnChange throws for every other
            // key.
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.WizardMode, this);

            powerManager = new PowerManager();
            powerManager.SetListener(this);
        }

        /// <summary>
        /// Reverses each registration made in the constructor.
        /// </summary>
        ~CsfsShowController()
        {
            powerManager.RemoveListener(this);
            powerManager = null;

            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.WizardMode, this);

            timer = null;

            bpi.UnregisterEvent(this);
            bpi = null;
        }

        public void RegisterCheckShowHandler(CheckShowHandler handler)
        {
            listHandler.Add(new WeakReference<CheckShowHandler>(handler));
            Logger.Debug($"RegisterCheckShowHandler {handler} Total : {listHandler.Count}");
        }

        public void UnregisterCheckShowHandler(CheckShowHandler handler)
        {
            // Removes the given handler along with any entry whose target has already been
            // collected.
            listHandler.RemoveAll(item =>
            {
                item.TryGetTarget(out CheckShowHandler h);
                if (h == null || h == handler)
                {
                    return true;
                }
                return false;
            });
            Logger.Debug($"UnregisterCheckShowHandler {handler} Total : {listHandler.Count}");
        }

        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.WizardMode:
                    OnPnpModeChanged(key, changedValue);
                    break;

                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        public void OnPowerChange(PowerManager.State curState)
        {
            // With ambient mode on, the window is hidden and the standby flag is left as it was.
            var ambientMode = Deviced.GetAmbientMode();
            Logger.Error($"CurState : {curState} / AambientMode : {ambientMode}");

            if (ambientMode == AmbientMode.On)
            {
                SetWindowVisible(false);
                return;
            }

            switch (curState)
            {
                case PowerManager.State.Standby:
                    isStanbyMode = true;
                    ShowCSFSByStandbyMode();
                    break;

                case PowerManager.State.On:
                    isStanbyMode = false;
                    break;

                default:
                    break;
            }
        }

        private void ShowCSFSByStandbyMode()
        {
            if (isStanbyMode == false)
            {
                return;
            }

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out int smartHubAutoStart);

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UseMode, out int storeDemoMode);

            var ambientMode = Deviced.GetAmbientMode();

            PowerWakeupReason wakeupReason = Deviced.DevicePowerGetWakeupReason();
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.TvToMobile, out int isTVToMobile);

            Logger.Error($"Try to show CSFS when power is stanby. SmartHubAutoStart = {smartHubAutoStart}, AmbientMode = {ambientMode}, storeMode = {storeDemoMode}, wakeupReason {wakeupReason} / {(int)wakeupReason}, isTVToMobile {isTVToMobile}");

            // Shows only when auto start is 1, ambient mode is off, UseMode is 0, and neither the
            // wakeup reason nor the TvToMobile setting indicates TV-to-mobile; any other
            // combination only logs.
            if (smartHubAutoStart == 1 && ambientMode == AmbientMode.Off && storeDemoMode == 0 && wakeupReason != PowerWakeupReason.TVToMobile && isTVToMobile == 0)
            {
                Logger.Error($"Show CSFS by StandbyMode");
                if (thShowAfterThread == null)
                {
                    // The userdata must be a boxed int and the param array two booleans (visible,
                    // keepVisible), matching the casts in ShowAfterInterval and ForceToShow.
                    thShowAfterThread = new Thread((unused) => ShowAfterInterval(
                        new Common.EventManager.Object(
                            STANDBY_SHOW_DELAY,
                            new object[] { true, true }
                        )
                    ));
                    thShowAfterThread.Start();
                }
            }
            else
            {
                Logger.Error($"Don't Show CSFS by StandbyMode");
            }
        }

        void ShowAfterInterval(object param)
        {
            var arg = (Common.EventManager.Object)param;
            int delayTime = (int)arg.userdata;
            Thread.Sleep(delayTime);

            // Passes the same object to ForceToShow through EventManager once the sleep has ended.
            EventManager.Send<Common.EventManager.Object>(ForceToShow, arg);
        }

        void ForceToShow(Common.EventManager.Object obj)
        {
            bool visible = (bool)obj.param[0];
            bool keepVisible = (bool)obj.param[1];

            Logger.Error($"ForceToShow {visible}, {keepVisible}");
            SetWindowVisible(visible, keepVisible);

            // Clearing the field lets a later standby transition start a new thread.
            thShowAfterThread = null;
        }

        public void OnBPIEvent(BPIEvent e)
        {
            Logger.Debug($"[Event Received] {e}");
            switch (e)
            {
                case BPIEvent.ShowFinished:
                    TriggerFirstScreenReady();
                    break;

                default:
                    break;
            }
        }

        public void TriggerFirstScreenReady()
        {
            // Runs on its own thread so the five-second wait does not block the BPI event caller.
            Thread thread = new Thread((unused) =>
            {
                FSThread.SetName("TriggerFirstScreenReady");
                try
                {
                    Logger.Info($"Wait for CSFS Ready {CSFS_READY_DELAY}");
                    Thread.Sleep((int)CSFS_READY_DELAY);
                    Logger.CheckTime("firstscreen_ready");
                    // FileMode.Create creates or truncates the file. The empty using block
                    // disposes the writer, which closes the stream and leaves an empty marker
                    // file.
                    var stream = File.Open("/tmp/firstscreen_ready", FileMode.Create);

                    using (var writer = new BinaryWriter(stream))
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including opening the file, is only logged.
                    Logger.Error("MESSAGE:" + ex.Message);
                }
            });
            thread.Start();
        }

        public bool OnAppControlReceived(AppControlEventArgs e)
        {
            // CheckShowStatus must run before the flags below are reset, because it reads
            // isFirstAppControl and isStanbyMode.
            ShowStatus ss = CheckShowStatus(e);
            bool needTriggerRemoteControl = false;
            switch (ss)
            {
                case ShowStatus.Show:
                    SetWindowVisible(true);
                    // Only a Show result returns true to the caller.
                    needTriggerRemoteControl = true;
                    break;

                case ShowStatus.Hide:
                    SetWindowVisible(false);
                    break;

                case ShowStatus.DelayedShow:
                    RegisterDelayedShow();
                    break;
            }

            // From here on, requests count as cold boots only if their entry point is
            // cold_booting.
            isFirstAppControl = false;
            isStanbyMode = false;

            lastAppControlTime = DateTime.Now;
            Logger.Error($"CSFS Show Status {ss}, ret {needTriggerRemoteControl}");

            return needTriggerRemoteControl;
        }

        public void RegisterDelayedShow()
        {
            Logger.Info($"Register timer: interval [{TIMER_DELAY} ms]");
            // Stops any running interval before starting, so each request begins a fresh
            // TIMER_DELAY wait.
            timer.Stop(true);
            timer.Start();
        }

        public bool OnTimer()
        {
            // Re-runs the check without an app control, so the stored entry point is used. The
            // method returns false only after it has shown the window, and true for Hide or
            // DelayedShow.
            ShowStatus ss = CheckShowStatus();
            Logger.Error($"CSFS Show Status {ss}");
            switch (ss)
            {
                case ShowStatus.Show:
                    SetWindowVisible(true);
                    return false;

                case ShowStatus.DelayedShow:
                case ShowStatus.Hide:
                    break;
            }

            return true;
        }

        private void SetWindowVisible(bool visible, bool keepVisible = false)
        {
            AmbientMode ambientMode = Deviced.GetAmbientMode();
            Logger.Debug($"After Deviced.GetAmbientMode");
            // Ambient mode overrides any show request, including keepVisible from the standby
            // path.
            if (ambientMode == AmbientMode.On && visible == true)
            {
                Logger.Error($"Force to set window visible to false, because of ambientMode == {ambientMode}");
                visible = false;
                keepVisible = false;
            }

            bpi.SetWindowVisible(visible, keepVisible);
            Logger.Error($"SetWindowVisible {visible}, {keepVisible}");
        }

        public ShowStatus CheckShowStatus(AppControlEventArgs appControl = null)
        {
            // The first matching check wins, in this order: icon_updated, a foreground commui app
            // on cold boot, a pending setup wizard on cold boot, disabled auto start on cold boot
            // or instant on, ambient mode, a running wizard outside cold boot, then the external
            // handlers.
            using (new CheckTime("CheckShowStatus"))
            {
                if (appControl != null)
                {
                    if (appControl.control?.ContainsKey("entry_point") == true)
                    {
                        lastEntryPoint = appControl.control["entry_point"];

                        Logger.Debug($"entry_point : {lastEntryPoint}");
                    }

                    // When icon_updated is 1, the result comes only from FirstScreenState and
                    // every later check is skipped; the entry point above is still recorded.
                    if (appControl.control?.ContainsKey("icon_updated") == true && appControl.control["icon_updated"] == "1")
                    {
                        ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.FirstScreenState, out int state);

                        Logger.Error($"Show/Hide CSFS window by current status because of icon_updated and FirstScreenState {state}");
                        if (state == (int)ECStatusType.Show)
                        {
                            return ShowStatus.Show;
                        }
                        return ShowStatus.Hide;
                    }
                }

                Logger.Debug($"lastEntryPoint : {lastEntryPoint}, isFirstAppControl : {isFirstAppControl}");

                // Example: the first app control with entry_point booting during standby gives
                // isColdboot true (first request) and isInstantOn true. A later one with booting
                // and no standby gives neither.
                bool isLaunchByBootManager = lastEntryPoint != null && lastEntryPoint == "booting";
                bool isColdboot = isFirstAppControl || (lastEntryPoint != null && lastEntryPoint == "cold_booting");
                bool isInstantOn = isLaunchByBootManager && isStanbyMode;

                if (isColdboot)
                {
                    try
                    {
                        // Any recent app whose id contains the commui id and is in the foreground
                        // hides the window. An error reading one app's context is logged and the
                        // loop continues.
                        IEnumerable<RecentApplicationInfo> recentAppsList = ApplicationManager.GetRecentApplications();
                        foreach (RecentApplicationInfo ra in recentAppsList)
                        {
                            if (ra.ApplicationId.Contains("org.tizen.webappservice-commui"))
                            {
                                ApplicationRunningContext context = null;
                                try
                                {
                                    context = new ApplicationRunningContext(ra.ApplicationId);
                                    if (context.State == ApplicationRunningContext.AppState.Foreground)
                                    {
                                        return ShowStatus.Hide;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Logger.Error(e);
                                }
                                Logger.Debug($"==> {ra.ApplicationId} / {context?.State}");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                }

                Logger.Error($"isLaunchByBootManager {isLaunchByBootManager}, isColdboot {isColdboot}, isInstantOn {isInstantOn}");

                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NeedSetupWizard, out int needWizard);

                if (isColdboot && needWizard != 0)
                {
                    Logger.Error($"Don't show CSFS window because of needWizard");
                    return ShowStatus.Hide;
                }

                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out int smartHubAutoStart);

                if ((isColdboot || isInstantOn) && smartHubAutoStart == 0)
                {
                    Logger.Error($"Don't show CSFS window because of disabled autoStart");
                    return ShowStatus.Hide;
                }

                AmbientMode ambientMode;
                using (new CheckTime("Deviced.GetAmbientMode"))
                {
                    ambientMode = Deviced.GetAmbientMode();
                }

                if (ambientMode != AmbientMode.Off)
                {
                    Logger.Error($"Don't show CSFS window because of AmbientMode = {ambientMode}");
                    return ShowStatus.Hide;
                }

                if (isColdboot == false)
                {
                    // Outside cold boot, a running wizard or mbr-app hides the window unless
                    // WizardMode is OFF, in which case the show is deferred to the timer.
                    if (CommonApp.IsRunning("org.tizen.wizard") || CommonApp.IsRunning("org.tizen.mbr-app"))
                    {
                        ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.WizardMode, out string wizardMode);

                        if (wizardMode != "OFF")
                        {
                            Logger.Error($"Don't show CSFS window during wizard");
                            return ShowStatus.Hide;
                        }

                        Logger.Error($"Set Delayed Show. (wizard is running and wizardMode == OFF)");
                        return ShowStatus.DelayedShow;
                    }
                }

                Logger.Debug($"External module count {listHandler.Count}");
                // Every live handler must return true; the first false hides the window.
                foreach (WeakReference<CheckShowHandler> handler in listHandler)
                {
                    if (handler.TryGetTarget(out CheckShowHandler h))
                    {
                        Logger.Debug($"Check = {h}");
                        if (h() == false)
                        {
                            Logger.Error($"Don't show CSFS window because of external handler = {h}");
                            return ShowStatus.Hide;
                        }
                    }
                }

                return ShowStatus.Show;
            }
        }

        private void OnPnpModeChanged(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Error($"changedValue: {changedValue}, lastAppControlTime {lastAppControlTime}");
            // Example: WizardMode changes to OFF 1.5 s after the last app control, so 1500 ms <
            // 3000 ms and the timer starts; at 4 s nothing happens.
            if (changedValue == "OFF" && DateTime.Now - lastAppControlTime < TimeSpan.FromMilliseconds(APPCONTROL_DELAY))
            {
                Logger.Error($"Set Delayed Show. (wizardMode == OFF && lastAppcontrol received within {APPCONTROL_DELAY} mili sec.)");
                RegisterDelayedShow();
            }
        }
    }
}
