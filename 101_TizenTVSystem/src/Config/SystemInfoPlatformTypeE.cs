namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The platform kinds system info reports: the hub line-up (full or entry), the integrated TV and
    /// the light platform. The numbers are this part's own; the tree gives none.
    /// </summary>
    public enum SystemInfoPlatformTypeE
    {
        HUB_FULL = 0,
        HUB_ENTRY = 1,
        IntegratedTv = 2,
        TIZENLITE_TYPE = 3,
    }
}
