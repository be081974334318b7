namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Country ids the device keeps under "db/system/country".
    /// </summary>
    public enum SystemInfoCountryE
    {
        SYSTEM_INFO_COUNTRY_NL,
        ISDB_TB_AR,
        ISDB_TB_BR,
        ISDB_TB_PY,
        ISDB_TB_PE,
        ISDB_TT_TW,
    }
}
