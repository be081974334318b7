namespace Tizen.TV.System.Mbr
{
    /// <summary>
    /// Values repeat across device groups, so a key code alone never tells which device it was
    /// meant for. ToString may return any of the names sharing a value, and a switch cannot list
    /// two names with the same value.
    /// </summary>
    public enum MbrKeyIndex
    {
        /// <summary>
        /// Power is 10 for every device type: STB, BD, HTS and OTT.
        /// </summary>
        STBPower = 10,
        STBMenu = 27,
        STBGuide = 34,
        STBVOD = 63,
        STBDVR = 67,
        STBSettings = 59,
        STBFavorite = 51,
        STBFormat = 52,
        STBttx = 56,
        STBChannelUp = 13,
        STBChannelDown = 14,
        STBChannelEnter = 54,
        STBPreCh = 25,
        BDPopUp = 27,
        BDEject = 44,
        BDSetting = 46,
        BDPower = 10,
        BDSubtitle = 38,
        BDDiskMenu = 61,
        BDHome = 63,
        BDTools = 48,
        BDConnectedDevice = 74,
        HTSPopUp = 47,
        HTSHome = 46,
        HTSPower = 10,
        HTSSource = 33,
        HTSSettings = 27,
        HTSSoundMode = 61,
        HTSSubWoofer = 60,
        HTSPrologic = 66,
        STBProviderKey1 = 44,
        STBProviderKey2 = 46,
        STBProviderKey3 = 64,
        STBProviderKey4 = 76,
        STBProviderKey5 = 77,
        STBProviderKey6 = 78,
        STBProviderKey7 = 79,
        OTTPower = 10,
        OTTUp = 29,
        OTTDown = 30,
        OTTLeft = 32,
        OTTRight = 31,
        MBRDash = 43,
        MBRTools = 48,
        MBRInfo = 49,
        MBRRelatedMenu = 73,
        MBRRed = 39,
        MBRGreen = 40,
        MBRYellow = 41,
        MBRBlue = 42,
        /// <summary>
        /// The custom keys use 100–105, above every other code here.
        /// </summary>
        MBRACustom = 100,
        MBRBCustom = 101,
        MBRCCustom = 102,
        MBRDCustom = 103,
        MBRXCustom = 104,
        MBRYCustom = 105,
        MBRStop = 18,
        MBRPlay = 19,
        MBRPause = 20,
        MBRRecord = 21,
        MBRRew = 22,
        MBRFF = 23,
        MBRRewSkip = 36,
        MBRFFSkip = 37,
        /// <summary>
        /// The set-top box functions CoBA's live TV rows offer: Home, Guide and Record are the box's
        /// Menu, Guide and DVR keys (as the core's MbrManager names them), Info the MBR Info key,
        /// Aspect Ratio the box's Format key; the other keys no name here held take free indexes of
        /// the key map.
        /// </summary>
        HOME = STBMenu,
        GUIDE = STBGuide,
        RECORD = STBDVR,
        INFO = MBRInfo,
        ASPECT_RATIO = STBFormat,
        MENU = 68,
        SOURCE = 69,
        MTS = 70,
        CAPTION = 71,
        ZOOM = 72
    }
}
