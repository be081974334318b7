namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The smart platform type that SystemInfoKeyPlatformSmartType returns.
    /// </summary>
    public enum SystemInfoPlatformTypeE
    {
        /// <summary>The lite platform: 1, as the callers that test the raw value state.</summary>
        TIZENLITE_TYPE = 1,
    }
}
