/*
 * Gives unsigned names to two LFD model number values.
 */
namespace Tizen.TV.System.Config
{
    public enum SystemInfoLfdModelNumber : uint
    {
        SystemInfoLfdModelNumTizen = 105,
        SystemInfoLfdModelNumTizenOutdoor = 102
    }
}
