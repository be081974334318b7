using System;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Why the device last woke from standby, in the numbers the device keeps for them.
    /// </summary>
    public enum PowerWakeupReason
    {
        Unknown,
        TVToMobile,
    }

    public static partial class Deviced
    {
        private const string WakeupReasonKey = "memory/pm/wakeup_reason";

        /// <summary>
        /// The device keeps the reason under the vconf key "memory/pm/wakeup_reason". Throws
        /// InvalidOperationException when it cannot be read.
        /// </summary>
        public static PowerWakeupReason DevicePowerGetWakeupReason()
        {
            int ret = Vconf.GetInt(WakeupReasonKey, out int value);
            if (ret != 0)
            {
                throw new InvalidOperationException("Cannot read " + WakeupReasonKey + ": " + ret);
            }
            return (PowerWakeupReason)value;
        }
    }
}
