using System;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    /*
     * <category label="Unknown"/>
     * <category label="Cable/Box"/>
     * <category label="Game Console"/>
     * <category label="PC"/>
     * <category label="DVD"/>
     * <category label="AV Receiver"/>
     * <category label="OTT"/>
     * <category label="HOME_THEATER"/>
     *
     * Mapped with theme dvd_combo resource directory
     */
    public enum ESourceCategory
    {
        /// <summary>
        /// Invalid is the only negative value. None (0) means the category is looked up from
        /// app_scenario instead.
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// The members after None take the implicit values 1 through 6 in declaration order.
        /// Reordering them changes those numbers.
        /// </summary>
        None = 0,       // Search from app_scenario
        CABLE_BOX,      // from TCS. Category "Cable/Box"
        GAME_CONSOLE,   // from TCS. Category "Game Console"
        PC,             // from TCS. Category "PC"
        DISC_PLAYER,        // from TCS
        HOME_THEATER,   // from TCS. Category "AV Receiver"
        OTT,
    }

    /*
     * Device types defined in DTVMW/source/include/dtv_types.h
     *
     */
    public enum EDeviceType
    {
	    /// <summary>
	    /// The explicit values must stay equal to the device types defined in dtv_types.h. The gap
	    /// between 22 and 50 is part of that numbering.
	    /// </summary>
	    Undefined = 0,  /* Not defined. Virtual tuner */
	    VCR = 1,        /* VCR or similar type */
	    DVD = 2,        /* DVD or similar type */
	    CableSTB = 3,   /* CableSTB or similar type */
	    SatiSTB = 4,    /* Satellite STB or similar type */
	    PVRSTB = 5,     /* PVRSTB or similar type */
	    AVRCV = 6,      /* AV Receiver */
	    Game = 7,       /* Video Game */
	    Cam = 8,        /* Camcorder */
	    PC = 9,         /* PC */
	    DVI = 10,       /* DVI to HDMI */
	    DVIPC = 11,     /* DVI to HDMI from PC */
	    DVIDevices = 12, /* DVI (or HDMI) in HDMI */
	    TV = 13,        /* TV */
	    IPTV = 14,      /* Internet Protocol TV */
	    BluRay = 15,    /* Blu-ray disc player */
	    HDDVD = 16,     /* HD-DVD player */
	    DigitalMediaAdapter = 17,   /* DMA digital media adapter */
	    MagicInfo = 18, /* MagicInfo player */
	    DisplayPort = 19,   /* HDMI to DisplayPort */
	    OPS = 20,       /* OPS */
	    HDBT = 21,      /* HDBaseT */
	    DiscPlayer = 22, /* Disc player */
	    STB = 50,       /* Exclusive cable/sat/air set-top box that does not support PVR, networking features */
	    BDDVR = 51,     /* Exclusive set-top box for Blu-ray with PVR supported */
	    HTS = 52,       /* Exclusive set-top box for home theater */
	    OTT = 53,       /* OTT device */
	    Other = 54,     /* Other device type that is not subdivided */
    }

    public enum ECurrentSourceState
    {
        Unknown = -1,
        Unselected = 0,
        /// <summary>
        /// Selected takes the implicit value 1.
        /// </summary>
        Selected,
    }

    public enum EReceiverConnectionState
    {
        Unknown = -1,
        HTS1st = 0, 		// HTS is connected to HDMI1 directly
        /// <summary>
        /// Receiver takes 1 and HTS2nd takes 2 implicitly.
        /// </summary>
        Receiver,		// RCV is connected to HDMI1, and HTS is connected to RCV's HDMI2
        HTS2nd,		// HTS is connected to HDMI 1.4
    }

    /// <summary>
    /// The values are distinct bits so conditions can be combined, for example Mbr | UltraHD = 10.
    /// A new member needs the next unused power of two.
    /// </summary>
    [Flags]
    public enum ESourceCondition
    {
        None = 0,
        BrandLogo = 1,
        Mbr = 2,                                // support mbr service
        Edited = 4,                             // User edited , need to remove icon change "Edited"
        UltraHD = 8,                            // support ultra HD service
        MbrChanged = 16,                        // Detect MBR information change from MbrManager
        UnregisteredNoConfiguration = 32,       // a device not registered and not configured
        NotSupportedVersion = 64,               // a device whose version the TV does not support
        DeviceTypeNotDecided = 128,             // a device whose type is not decided yet
        SupportECS = 256,                       // a device that supports ECS (the BD player's function layer)
    }

    public enum EMbrStateEvent
    {
        ADD = 0,
        DELETE = 1,
        MODIFY = 2,

        OPTICAL_ADD = 3,
        OPTICAL_DELETE = 4,

        /// <summary>
        /// 99 lies outside the other event values, so it is never confused with a real add, delete
        /// or modify event.
        /// </summary>
        UNDEFINED = 99,
        ON_SOURCE_COMPLETED,
        ON_SOURCE_CHANGED,
    }
}
