using System;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Power states of the device, in the order of the numbers the device keeps for them.
    /// </summary>
    public enum PowerState
    {
        START,
        NORMAL,
        SUSPEND,
        POWEROFF,
    }

    /// <summary>
    /// Whether the TV shows its ambient screen instead of being off or watched.
    /// </summary>
    public enum AmbientMode
    {
        Off,
        On,
    }

    /// <summary>
    /// The device daemon's power state. The device keeps the state under the vconf key
    /// "memory/pm/state", the key whose change listeners read the state again through here.
    /// </summary>
    public static partial class Deviced
    {
        private const string PowerStateKey = "memory/pm/state";

        /// <summary>
        /// Throws InvalidOperationException when the state cannot be read.
        /// </summary>
        public static PowerState DevicePowerGetState()
        {
            int ret = Vconf.GetInt(PowerStateKey, out int value);
            if (ret != 0)
            {
                throw new InvalidOperationException("Cannot read " + PowerStateKey + ": " + ret);
            }
            return (PowerState)value;
        }

        private const string AmbientModeKey = "db/ambientapp/status";

        /// <summary>
        /// On while the ambient app runs (its status key nonzero). Throws InvalidOperationException
        /// when the status cannot be read.
        /// </summary>
        public static AmbientMode GetAmbientMode()
        {
            int ret = Vconf.GetInt(AmbientModeKey, out int value);
            if (ret != 0)
            {
                throw new InvalidOperationException("Cannot read " + AmbientModeKey + ": " + ret);
            }
            return value == 0 ? AmbientMode.Off : AmbientMode.On;
        }

        private const string AmbientTypeKey = "db/ambientapp/type";

        /// <summary>
        /// The kind of ambient screen, bit flags kept by the ambient app (0 when unknown or unread).
        /// </summary>
        public static int GetAmbientType()
        {
            return Vconf.GetInt(AmbientTypeKey, out int value) == 0 ? value : 0;
        }
    }
}
