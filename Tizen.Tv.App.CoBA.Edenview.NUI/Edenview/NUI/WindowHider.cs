/*
 * Hides the app window in response to keys and to an inactivity countdown. The constructor
 * subscribes to window key events. Registered Back, Exit or Home keys, or Down while the last down
 * key is flagged, call Hide, and any other key press restarts the auto hide timer. Hide records
 * the reason on the parent, then hides at once, after a 500 ms delay while video plays, or through
 * the wall path, and stops the countdown. OnParallaxMotionDisappearFinished and OnHideFinished
 * finish hiding by lowering the window when window control is enabled, or by hiding the root view
 * otherwise.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Binding;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Hides the Edenview window on user keys or after an auto hide timeout.
    /// </summary>
    internal class WindowHider
    {
        private Window window;

        private NUIApp parent;

        /// <summary>
        /// This is the auto hide countdown; it is rebuilt whenever the timeout changes and disposed
        /// by StopAutoHide.
        /// </summary>
        private global::Tizen.NUI.Timer timer = null;

        private bool autoHideEnabled = true;

        /// <summary>
        /// This one-shot 500 ms delay is used while video plays; it is created on first need and
        /// reused.
        /// </summary>
        private global::Tizen.NUI.Timer hideDelayTimer = null;

        /// <summary>
        /// Holds the timeout in milliseconds that the current timer was built with, and is 0 until
        /// the first start.
        /// </summary>
        private uint lastTimeout = 0;
        public WindowHider(Window window, NUIApp _parent)
        {
            this.window = window;
            this.parent = _parent;
            window.KeyEvent += OnWindowKeyEvent;
        }

        public void Hide(bool byDownKey = false)
        {
            if (parent.Hidden)
            {
                FSLogger.Debug($"{nameof(WindowHider)}.{nameof(Hide)} ignore, already hiding");
                return;
            }
            FSLogger.Debug($"{nameof(WindowHider)}.{nameof(Hide)}");

            // The reason is set before any hide path runs, so the finish callbacks can read it.
            parent.hideReason = byDownKey ? NUIApp.HideReason.ByDown : NUIApp.HideReason.BySelf;

            // While video plays the hide is postponed by 500 ms; a second Hide during that wait
            // does not restart the delay, because IsRunning is checked.
            if (Singleton.Resolve<ViewController>()?.IsVideoPlaying() ?? false) {
                if (hideDelayTimer == null) {
                    hideDelayTimer = new Timer(500);
                    hideDelayTimer.Tick += HideDelayTimerTick;
                }
                if (!hideDelayTimer.IsRunning()) {
                    hideDelayTimer.Start();
                }
            }
            else
            {
                // On the wall, a Down key hide writes the preoff setting and animates out only if
                // the wizard check passes; in every other case parent.Hide runs directly.
                if (GUIDef.THE_WALL_FLAG && byDownKey)
                {
                    parent.SetConfigStrForWall("preoff", "none");
                    if (Singleton.Resolve<ViewController>()?.CheckWizardAgree() ?? false)
                    {
                        parent.HideWithAnimationForWall();
                    }
                }
                else
                {
                    parent.Hide();
                }
            };
            // This runs in every branch past the guard, including the delayed one, so the
            // countdown is gone while hiding.
            StopAutoHide();
        }

        private bool HideDelayTimerTick(object source, Timer.TickEventArgs e) {
            parent.Hide();
            // Returning false stops the timer after one tick, so the delayed hide runs once.
            return false;
        }

        /// <summary>
        /// Finalize of hiding.
        /// </summary>
        public void OnParallaxMotionDisappearFinished()
        {
            FSLogger.Debug($"{nameof(WindowHider)}.{nameof(OnParallaxMotionDisappearFinished)} hideReason={parent.hideReason} WindowControlEnable={GUIDef.WINDOW_CONTROL_ENABLE}");

            // The parent's cleanup runs before the window is lowered or the root view is hidden.
            parent.HideAfterDisappearFinished();

            // With window control, the window is lowered, and on the wall it is also hidden;
            // without it, the resume flag is cleared and only the root view is hidden.
            if (GUIDef.WINDOW_CONTROL_ENABLE)
            {
                window.Lower();

                if (GUIDef.THE_WALL_FLAG)
                {
                    window.Hide();
                }
            }
            else
            {
                Singleton.Resolve<ViewController>()?.SetResumeFlag(false);
                Singleton.Resolve<ViewController>()?.HideRootView();
            }
        }

        public void OnHideFinished()
        {
            // Runs the same finishing steps as OnParallaxMotionDisappearFinished, but without
            // calling HideAfterDisappearFinished.
            FSLogger.Debug($"{nameof(WindowHider)}.{nameof(OnHideFinished)} hideReason={parent.hideReason}");

            if (GUIDef.WINDOW_CONTROL_ENABLE)
            {
                window.Lower();

                if (GUIDef.THE_WALL_FLAG)
                {
                    window.Hide();
                }
            }
            else
            {
                Singleton.Resolve<ViewController>()?.SetResumeFlag(false);
                Singleton.Resolve<ViewController>()?.HideRootView();
            }
        }

        /// <summary>
        /// Starts the auto hide countdown if it is enabled.
        /// </summary>
        public void StartAutoHideIfEnabled()
        {
            FSLogger.Debug($"StartAutoHide enabled={autoHideEnabled}, IsColdBoot={parent.IsColdBoot}");
            if(autoHideEnabled)
            {
                // A cold boot shortens the countdown to 10 s; otherwise it is 60 s.
                uint timeout = (uint)(parent.IsColdBoot ? 10000 : 60000);
                // A changed timeout discards the old timer, because the interval is only set when
                // a Timer is created here.
                if(lastTimeout != timeout) {
                    if(timer!=null) {
                        timer.Stop();
                        timer.Dispose();
                        timer = null;
                    }
                    lastTimeout = timeout;
                }

                if(timer==null) {
                    timer = new Timer(timeout);
                    // When the countdown expires, it raises the BPI Hide event, hides, and returns
                    // false so the timer does not repeat.
                    timer.Tick += (object source, Timer.TickEventArgs e) =>
                    {
                        parent.TriggerBpiEvent(BPIEvent.Hide);
                        Hide();
                        return false;
                    };
                }
                // Start is called on each invocation, so every qualifying key press restarts the
                // countdown from the full timeout.
                timer.Start();
            }
        }

        /// <summary>
        /// Stops the auto hide countdown.
        /// </summary>
        public void StopAutoHide()
        {
            FSLogger.Debug($"{nameof(StopAutoHide)}");
            if (timer!=null)
            {
                timer.Stop();
                timer.Dispose();
                // Clearing the field makes the next StartAutoHideIfEnabled build a new timer.
                timer = null;
            }
        }

        /// <summary>
        /// Sets the auto hide countdown state to true or false.
        /// </summary>
        public void SetAutoHideEnabled(bool autoHideEnabled)
        {
            // The flag is stored first, so StartAutoHideIfEnabled sees the new value.
            this.autoHideEnabled = autoHideEnabled;
            if(autoHideEnabled)
            {
                StartAutoHideIfEnabled();
            }
            else
            {
                StopAutoHide();
            }
        }

        private void OnWindowKeyEvent(object source, Window.KeyEventArgs e)
        {
            // Only key presses are handled; releases are ignored.
            if (e?.Key?.State == Key.StateType.Down)
            {
                FSLogger.Debug($"Key={e.Key.KeyPressedName} LastDownKey={Singleton.Resolve<ViewController>()?.IsLastDownKeyOnLauncher()}");
                // Back, Exit and Home hide only when they appear in the parent's registered key
                // list and no motion is playing, and the key name is stored as app_exit before
                // hiding.
                if (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "XF86Exit" || e.Key.KeyPressedName == "XF86Home")
                {
                    if (parent.regKeyList != null)
                    {
                        foreach (string key in parent.regKeyList.key_list)
                        {
                            if (e.Key.KeyPressedName == key)
                            {
                                if (Singleton.Resolve<ViewController>()?.IsMotionPlaying() == false)
                                {
                                    Singleton<Vdb>.GetInstance().SetCustomKey("app_exit", e.Key.KeyPressedName);
                                    Hide();
                                }
                            }
                        }
                    }
                }
                else if(e.Key.KeyPressedName == "Down" && (Singleton.Resolve<ViewController>()?.IsLastDownKeyOnLauncher() ?? false))
                {
                    // Down hides only when no motion or moving mode is active, and the
                    // last-down-key flag is reset even when no hide happens.
                    if (!Singleton.Resolve<ViewController>().IsMotionPlaying() && !Singleton.Resolve<ViewController>().IsMovingMode())
                    {
                        Hide(true);
                    }
                    Singleton.Resolve<ViewController>()?.ResetLastDownKeyOnLauncher();
                }
                else
                {
                    // Any other key press counts as activity and restarts the countdown; the hide
                    // keys and Down above do not restart it.
                    StartAutoHideIfEnabled();
                }
            }
        }
    }
}
