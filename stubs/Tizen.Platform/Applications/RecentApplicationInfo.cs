// Stands in for the TV platform: an entry of the recently used applications (device.json "recentApps", ids, most recent first).
namespace Tizen.Applications
{
    public class RecentApplicationInfo : ApplicationInfo
    {
        internal RecentApplicationInfo(string applicationId) : base(applicationId)
        {
        }
    }
}
