namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Panel type.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum SystemInfoDetailedPanelType : uint
    {
        /// <summary>
        /// Unknown panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeNone = 0,
        /// <summary>
        /// LCD ETC panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdEtc = 1,
        /// <summary>
        /// LCD LED S panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdLed = 2,
        /// <summary>
        /// LCD Edge LED S panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdEdgeLed = 3,
        /// <summary>
        /// LCD DIRECT LED S panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdDirectLed = 4,
        /// <summary>
        /// LCD OLED panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdOled = 5,
        /// <summary>
        /// LCD OLED UD panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdOledUd = 6,
        /// <summary>
        /// LCD LED S UD panel type.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        SystemInfoDetailedPanelTypeLcdLedUd = 7,
    }
}
