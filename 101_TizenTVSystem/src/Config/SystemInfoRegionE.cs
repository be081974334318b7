namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The broadcast region the device reports as its regional area (a region kind of system info): the regions
    /// whose channel numbers the home screen formats apart.
    /// </summary>
    public enum SystemInfoRegionE
    {
        ATSC_US,
        ATSC_MX,
        ATSC_CA,
        ATSC_OTHER,
        ATSC_OTHER_CA,
        ATSC_TH,
        ATSC_MY,
        ATSC_PH,
        ATSC_HK,
        ISDB_BR,
        ISDB_AR,
        ISDB_PY,
        ISDB_BR_TUNER,
        ISDB_AR_TUNER,
        ISDB_PY_TUNER,
        DTMB_THAILAND,
        DTMB_VIETNAM,
        DTMB_UZBEKISTAN,
    }
}
