/*
 * Hides the app window when Back, Exit or Home is pressed, or after a period without input. Other
 * key presses restart an auto-hide timer. Hiding runs the ViewController's hide animation and
 * marks the parent app hidden, and the window is lowered only once the animation reports that it
 * has finished. While video is playing the hide is postponed by a short one-shot timer, and every
 * hide stops the auto-hide timer until it is restarted.
 */
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Window = Tizen.NUI.Window;


namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class WindowHider
    {
        private Window window;
        private NUIApp parent;
        private Timer timer = null;
        private bool autoHideEnabled = true;
        private Timer hideDelayTimer = null;

        public WindowHider(Window window, NUIApp _parent)
        {
            this.window = window;
            this.parent = _parent;

            // Only key-down events count, so releasing a key neither hides the window nor restarts
            // the timer.
            window.KeyEvent += (source, e) =>
            {
                // Handle only keys pressed
                if (e.Key.State == Key.StateType.Down)
                {
                    // Back, Exit or Home will hide the app
                    if (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "XF86Exit" || e.Key.KeyPressedName == "XF86Home")
                    {
                        Hide();
                    }
                    else
                    {
                        StartAutoHideIfEnabled();
                    }
                }
            };
        }

        public void Hide()
        {
            // Returns early once the parent is hidden, so repeated hide keys or timer ticks do
            // nothing.
            if (parent.Hidden)
            {
                Logger.Debug("WindowHider.Hide ignore, already hiding");
                return;
            }
            Logger.Debug("WindowHider.Hide");
            var vc = Singleton.Resolve<ViewController>();
            if (vc?.IsVideoPlaying() ?? false)
            {
                // While video plays, the hide waits 500 ms. The delay timer is created once and is
                // not restarted while it is already counting, so several calls within that time
                // produce one hide.
                if (hideDelayTimer == null)
                {
                    hideDelayTimer = new Timer(500);
                    hideDelayTimer.Tick += HideDelayTimerTick;
                }
                if (!hideDelayTimer.IsRunning())
                {
                    hideDelayTimer.Start();
                }
            }
            else
            {
                vc?.HideWithAnimation(OnHideFinished);
                // We cannot call Window.Lower() attached directly to the transition
                // finished event, because that has the unwanted side effect that Eflwrapper
                // resumes playing video when we move the window back to the foreground.
                // => Therefore we wait to get the animation finished callback by
                // ViewController and then Window.Lower() is called directly from
                // WindowHider.
                parent.Hide(true);
            }
            StopAutoHide();
        }

        private bool HideDelayTimerTick(object source, Timer.TickEventArgs e)
        {
            Singleton.Resolve<ViewController>()?.HideWithAnimation(OnHideFinished);
            parent.Hide(true);
            // Returning false stops the timer after this one tick.
            return false;
        }

        void OnHideFinished()
        {
            Logger.Debug("WindowHider.OnHideFinished");
            // Lowering waits for this callback from the animation rather than for its transition
            // event, for the reason given in Hide.
            window.Lower();
        }

        public void StartAutoHideIfEnabled()
        {
            Logger.Debug($"StartAutoHide enabled={autoHideEnabled}, isColdBoot={parent.IsColdBoot}");
            if (!autoHideEnabled)
            {
                return;
            }
            if (timer == null)
            {
                // The interval is fixed when the timer is created: 10 s on cold boot and 60 s
                // otherwise. Starting a running timer restarts its countdown, so each key press
                // pushes the hide back.
                timer = new Timer((uint)(parent.IsColdBoot ? 10000 : 60000));
                timer.Tick += (source, e) =>
                {
                    parent.TriggerBpiEvent(BPIEvent.HideTimeOut);
                    Hide();
                    return false;
                };
            }
            timer.Start();
        }

        public void StopAutoHide()
        {
            Logger.Debug("StopAutoHide");
            if (timer != null)
            {
                timer.Stop();
                // Disposing and clearing the timer means the next start builds a new one and reads
                // IsColdBoot again.
                timer.Dispose();
                timer = null;
            }
        }

        public void SetAutoHideEnabled(bool autoHideEnabled)
        {
            this.autoHideEnabled = autoHideEnabled;
            if (autoHideEnabled)
                StartAutoHideIfEnabled();
            else
                StopAutoHide();
        }
    }
}
