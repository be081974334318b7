namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Region kinds the device reports as its region (system info), as the home screen's setting tiles tell them apart.
    /// </summary>
    public enum SystemInfoRegionE
    {
        APAC,
        AU,
        BR,
        Br,
        CL,
        CN,
        EG,
        ID_ASIA,
        IL,
        JP,
        KE,
        KSA,
        Kr,
        LATIN,
        MAE,
        MY,
        NZ,
        Na,
        PE,
        RU,
        SYSTEM_INFO_REGION_BRAZIL,
        SYSTEM_INFO_REGION_CANADA,
        SYSTEM_INFO_REGION_CHILE,
        SYSTEM_INFO_REGION_COLOMBIA,
        SYSTEM_INFO_REGION_CROATIA,
        SYSTEM_INFO_REGION_DTVAIR,
        SYSTEM_INFO_REGION_JAPAN,
        SYSTEM_INFO_REGION_KOREA,
        SYSTEM_INFO_REGION_MEXICO,
        SYSTEM_INFO_REGION_NBERROR_S04,
        SYSTEM_INFO_REGION_NBERROR_S07,
        SYSTEM_INFO_REGION_NBERROR_S09,
        SYSTEM_INFO_REGION_NBERROR_S10,
        SYSTEM_INFO_REGION_NBERROR_S11,
        SYSTEM_INFO_REGION_ONSTART,
        SYSTEM_INFO_REGION_PANAMA,
        SYSTEM_INFO_REGION_SERBIA,
        SYSTEM_INFO_REGION_USA,
        TR,
    }
}
