using System;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// The power state the device left and the one it is now in.
    /// </summary>
    public class PowerStateChangedEventArgs : EventArgs
    {
        public PowerStateChangedEventArgs(PowerState prevState, PowerState curState)
        {
            PrevState = prevState;
            CurState = curState;
        }

        public PowerState PrevState { get; }

        public PowerState CurState { get; }
    }

    public static partial class Deviced
    {
        private static EventHandler<PowerStateChangedEventArgs> stateChanged;
        private static Vconf.VconfCallBack stateKeyChanged;

        /// <summary>
        /// Raised when the power state under "memory/pm/state" changes.
        /// </summary>
        public static event EventHandler<PowerStateChangedEventArgs> StateChanged
        {
            add
            {
                if (stateChanged == null)
                {
                    PowerState last = DevicePowerGetState();
                    stateKeyChanged = (node, userData) =>
                    {
                        PowerState state = DevicePowerGetState();
                        if (state != last)
                        {
                            PowerState prev = last;
                            last = state;
                            stateChanged?.Invoke(null, new PowerStateChangedEventArgs(prev, state));
                        }
                    };
                    Vconf.NotifyKeyChanged(PowerStateKey, stateKeyChanged);
                }
                stateChanged += value;
            }
            remove
            {
                stateChanged -= value;
                if (stateChanged == null && stateKeyChanged != null)
                {
                    Vconf.IgnoreKeyChanged(PowerStateKey, stateKeyChanged);
                    stateKeyChanged = null;
                }
            }
        }
    }
}
