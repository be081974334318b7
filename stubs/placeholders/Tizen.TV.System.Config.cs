// PLACEHOLDER for part 101 (Tizen.TV.System), only until that part is in the build: the names of
// Tizen.TV.System.Config that the TV toolkit (079) calls, answering from the stand-in's device state
// ("systemInfo" in device.json). Not compiled once 101's own project replaces 101_TizenTVSystem/Tizen.TV.System.csproj.
using Tizen.StandIn;

namespace Tizen.TV.System
{
}

namespace Tizen.TV.System.Config
{
    public enum SystemInfoKeye : uint
    {
        PLATFORM_TYPE,
    }

    public enum SystemInfoPlatformTypeE
    {
        HUB_FULL,
        HUB_ENTRY,
    }

    public class system_info
    {
        public static int GetInt(SystemInfoKeye key)
        {
            string value = Device.GetString(Device.Section("systemInfo"), key.ToString());
            return int.TryParse(value, out int result) ? result : 0;
        }
    }
}
