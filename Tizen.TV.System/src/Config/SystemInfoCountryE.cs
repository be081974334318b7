namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Country ids the device keeps under "db/system/country".
    /// </summary>
    public enum SystemInfoCountryE
    {
        SYSTEM_INFO_COUNTRY_NL,
        SYSTEM_INFO_COUNTRY_ARGENTINA,
        SYSTEM_INFO_COUNTRY_URUGUAY,
        SYSTEM_INFO_COUNTRY_ECUADOR,
        SYSTEM_INFO_COUNTRY_PARAGUAY,
        SYSTEM_INFO_COUNTRY_PERU,
        Tw,
        Kr,
        EU,
        RU,
        // The live TV tile's country checks; the tree holds no number for them.
        Us,
        Uk,
        Vn,
        Ae,
        Tr,
        Za,
        ISDB_TB_AR,
        ISDB_TB_BR,
        ISDB_TB_PY,
        ISDB_TB_PE,
        ISDB_TT_TW,
        // CoBA's live TV tile's data-service countries; the tree holds no number for them.
        DVB_Australia,
        DVB_NewZealand,
        DVB_Norway,
        // CoBA's setting tiles' country checks (audio format, language names, visible menus); the tree holds no number for them.
        SYS_COUNTRY_AMERICA,
        SYS_COUNTRY_JP,
        Japan,
        Netherlands,
        Austria,
        Switzerland,
        Germany,
        hu,
        KHM,
        NPL,
        NZL,
        AUS,
        AUT,
    }
}
