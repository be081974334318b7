// Stands in for the TV platform: the platform's path configuration (tzplatform-config). A name such as TZ_USER_SHARE
// reads the process environment first, as the platform does, then device.json's "platformConfig".
using System;
using Tizen.StandIn;

namespace Tizen.Applications
{
    public static class PlatformConfig
    {
        public static string GetEnv(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? Device.GetString(Device.Section("platformConfig"), name) : value;
        }
    }
}
