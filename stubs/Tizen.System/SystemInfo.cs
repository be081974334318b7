// Stands in for the TV platform: system information (features and platform keys), read from the "systemInfo" section of the device state.
using System;
using Tizen.StandIn;

namespace Tizen.System
{
    public static class SystemInfo
    {
        /// <summary>
        /// The value of key as T; false, with the default of T, when the device state has no such
        /// key or holds another type there.
        /// </summary>
        public static bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            var node = Device.Section("systemInfo")[key];
            if (node == null)
            {
                return false;
            }
            try
            {
                value = node.GetValue<T>();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
