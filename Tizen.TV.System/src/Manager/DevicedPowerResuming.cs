using System;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Why the device woke when it resumed from standby.
    /// </summary>
    public class WakeUpEventArgs : EventArgs
    {
        public WakeUpEventArgs(PowerWakeupReason reason)
        {
            Reason = reason;
        }

        public PowerWakeupReason Reason { get; }
    }

    public static partial class Deviced
    {
        private static EventHandler<WakeUpEventArgs> powerResuming;
        private static Vconf.VconfCallBack powerStateChanged;

        /// <summary>
        /// Raised when the power state under "memory/pm/state" turns back to NORMAL from SUSPEND, with the wakeup
        /// reason the device keeps.
        /// </summary>
        public static event EventHandler<WakeUpEventArgs> PowerResuming
        {
            add
            {
                if (powerResuming == null)
                {
                    PowerState last = DevicePowerGetState();
                    powerStateChanged = (node, userData) =>
                    {
                        PowerState state = DevicePowerGetState();
                        if (last == PowerState.SUSPEND && state == PowerState.NORMAL)
                        {
                            powerResuming?.Invoke(null, new WakeUpEventArgs(DevicePowerGetWakeupReason()));
                        }
                        last = state;
                    };
                    Vconf.NotifyKeyChanged(PowerStateKey, powerStateChanged);
                }
                powerResuming += value;
            }
            remove
            {
                powerResuming -= value;
                if (powerResuming == null && powerStateChanged != null)
                {
                    Vconf.IgnoreKeyChanged(PowerStateKey, powerStateChanged);
                    powerStateChanged = null;
                }
            }
        }
    }
}
