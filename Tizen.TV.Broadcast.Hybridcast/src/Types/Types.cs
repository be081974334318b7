namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    /// <summary>
    /// Enumeration for the antenna mode.
    /// </summary>
    public enum AntennaMode : int
    {
        /// <summary>
        /// Specifies undefined antenna mode
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Specifies Air mode.
        /// </summary>
        Air = 0,
        /// <summary>
        /// Specifies cable mode.
        /// </summary>
        Cable = 1,
        /// <summary>
        /// Specifies satellite mode.
        /// </summary>
        Satellite = 2,
        /// <summary>
        /// Specifies the max count of antenna mode.
        /// </summary>
        Max = 3,
    }

    /// <summary>
    /// Enumeration for the channel source
    /// </summary>
    public enum Source : int
    {
        /// <summary>
        /// Specifies undefined service reference.
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Specifies tv service reference.
        /// </summary>
        TV = 0,
        /// <summary>
        /// Specifies service reference of AV Input 1.
        /// </summary>
        AV1,
        /// <summary>
        /// Specifies service reference of AV Input 2.
        /// </summary>
        AV2,
        /// <summary>
        /// Specifies service reference of AV Input 3.
        /// </summary>
        AV3,
        /// <summary>
        /// Specifies service reference of S-Video 1.
        /// </summary>
        SVideo1,
        /// <summary>
        /// Specifies service reference of S-Video 2.
        /// </summary>
        SVideo2,
        /// <summary>
        /// Specifies service reference of S-Video 3.
        /// </summary>
        SVideo3,
        /// <summary>
        /// Specifies service reference of Component 1.
        /// </summary>
        Comp1,
        /// <summary>
        /// Specifies service reference of Component 2.
        /// </summary>
        Comp2,
        /// <summary>
        /// Specifies service reference of Component 3.
        /// </summary>
        Comp3,
        /// <summary>
        /// Specifies service reference of PC 1.
        /// </summary>
        PC1,
        /// <summary>
        /// Specifies service reference of PC 2.
        /// </summary>
        PC2,
        /// <summary>
        /// Specifies service reference of PC 3.
        /// </summary>
        PC3,
        /// <summary>
        /// Specifies service reference of HDMI 1.
        /// </summary>
        HDMI1,
        /// <summary>
        /// Specifies service reference of HDMI 2.
        /// </summary>
        HDMI2,
        /// <summary>
        /// Specifies service reference of HDMI 3.
        /// </summary>
        HDMI3,
        /// <summary>
        /// Specifies service reference of HDMI 4.
        /// </summary>
        HDMI4,
        /// <summary>
        /// Specifies service reference of SCART 1.
        /// </summary>
        Scart1,
        /// <summary>
        /// Specifies service reference of SCART 2.
        /// </summary>
        Scart2,
        /// <summary>
        /// Specifies service reference of SCART 3.
        /// </summary>
        Scart3,
        /// <summary>
        /// Specifies service reference of DVI 1.
        /// </summary>
        DVI1,
        /// <summary>
        /// Specifies service reference of DVI 2.
        /// </summary>
        DVI2,
        /// <summary>
        /// Specifies service reference of DVI 3.
        /// </summary>
        DVI3,
        /// <summary>
        /// Specifies service reference of DualView DTV.
        /// </summary>
        DualViewDTV,
        /// <summary>
        /// Specifies service reference of DualView HDMI.
        /// </summary>
        DualViewHDMI,
        /// <summary>
        /// Specifies service reference of DualView AV.
        /// </summary>
        DualViewAV,
        /// <summary>
        /// Specifies service reference of DualView Scart.
        /// </summary>
        DualViewScart,
        /// <summary>
        /// Specifies service reference of DualView Component.
        /// </summary>
        DualViewComp,
        /// <summary>
        /// Specifies service reference of DualView PC.
        /// </summary>
        DualViewPC,
        /// <summary>
        /// Specifies service reference of playback.
        /// </summary>
        PlayBack,
        /// <summary>
        /// Specifies service reference of analysis.
        /// </summary>
        Analysis,
        /// <summary>
        /// Specifies service reference of hybrid TV.
        /// </summary>
        HybridTV,
        /// <summary>
        /// Specifies service reference of MagicInfo.
        /// </summary>
        MagicInfo,
        /// <summary>
        /// Specifies service reference of display port.
        /// </summary>
        DisplayPort,
        /// <summary>
        /// Specifies service reference of OPS.
        /// </summary>
        OPS,
        /// <summary>
        /// Specifies service reference of HDBT.
        /// </summary>
        HDBT,
        /// <summary>
        /// Specifies service reference of PlayBackAV.
        /// </summary>
        PlayBackAV
    };

    /// <summary>
    /// Enumeration for the service mode.
    /// </summary>
    public enum ServiceMode
    {
        /// <summary>
        /// Specifies unknown service mode
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Specifies ATSC mode.
        /// </summary>
        ATSC = 0,
        /// <summary>
        /// Specifies DVB mode.
        /// </summary>
        DVB,
        /// <summary>
        /// Specifies ISDB mode.
        /// </summary>
        ISDB,
        /// <summary>
        /// Specifies Freesat mode.
        /// </summary>
        Freesat,
        /// <summary>
        /// Specifies CanalDigitalSat mode.
        /// </summary>
        CanalDigitalSat,
        /// <summary>
        /// Specifies TivuSat mode.
        /// </summary>
        TivuSat,
        /// <summary>
        /// Specifies CdTvvSate mode.
        /// </summary>
        CdTvvSate,
        /// <summary>
        /// Specifies Astra19E mode.
        /// </summary>
        Astra19E,
        /// <summary>
        /// Specifies DigitalPlus mode.
        /// </summary>
        DigitalPlus,
        /// <summary>
        /// Specifies DSmart mode.
        /// </summary>
        DSmart,
        /// <summary>
        /// Specifies Digiturk mode.
        /// </summary>
        Digiturk,
        /// <summary>
        /// Specifies Fransat mode.
        /// </summary>
        Fransat,
        /// <summary>
        /// Specifies FreeviewNzSat mode.
        /// </summary>
        FreeviewNzSat,
        /// <summary>
        /// Specifies NcPlus mode.
        /// </summary>
        NcPlus,
        /// <summary>
        /// Specifies NNK mode.
        /// </summary>
        NNK,
        /// <summary>
        /// Specifies Skylink mode.
        /// </summary>
        Skylink,
        /// <summary>
        /// Specifies Airtel mode.
        /// </summary>
        Airtel,
        /// <summary>
        /// Specifies HDAustria mode.
        /// </summary>
        HDAustria,
        /// <summary>
        /// Specifies OtauTV mode.
        /// </summary>
        OtauTV,
        /// <summary>
        /// Specifies CIOP1 mode.
        /// </summary>
        CIOP1,
        /// <summary>
        /// Specifies CIOP2 mode.
        /// </summary>
        CIOP2,
        /// <summary>
        /// Specifies DVBNT mode.
        /// </summary>
        DVBNT,
        /// <summary>
        /// Specifies Magyarorszag mode.
        /// </summary>
        Magyarorszag,
        /// <summary>
        /// Specifies maximum service mode.
        /// </summary>
        Max
    }

    /// <summary>
    /// Enumeration for the side where the activity performed.
    /// </summary>
    public enum LiveContentActivity : int
    {
        /// <summary>
        /// Specifies unknwon slot of event.
        /// </summary>
        SlotUnknown = -1,
        /// <summary>
        /// Specifies the first slot of event.
        /// </summary>
        Slot0,
        /// <summary>
        /// Specifies teh second slot of event.
        /// </summary>
        Slot1,
        /// <summary>
        /// Specifies teh max count of slot.
        /// </summary>
        SlotMax
    }
}
