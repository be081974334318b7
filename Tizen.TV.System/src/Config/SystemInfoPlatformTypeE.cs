namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The platform kinds system info reports. For SystemInfoKeyPlatformTypeEntryPlusFullfn: the hub
    /// line-up (full or entry) or the integrated TV; these numbers are this part's own, the tree gives
    /// none. For SystemInfoKeyPlatformSmartType: the lite platform, 1, as the callers that test the raw
    /// value state.
    /// </summary>
    public enum SystemInfoPlatformTypeE
    {
        HUB_FULL = 0,
        HUB_ENTRY = 1,
        IntegratedTv = 2,
        TIZENLITE_TYPE = 1,
    }
}
