namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    /// <summary>
    /// Enum for the Woofer Connection Status.
    /// </summary>
    public enum WooferState
    {
        Connected,
        Disconnected,
    }

    /// <summary>
    /// Enum for the SSC Status.
    /// </summary>
    public enum SSCState
    {
        Ready,
        Busy,
    }

    /// <summary>
    /// Enum for the W.Level.
    /// </summary>
    public enum WooferLevel
    {
        /// <summary>
        /// The values are not contiguous: the step from 0 to 6 skips 1 through 5. Range checks must
        /// test membership, not min and max.
        /// </summary>
        Minus12 = 0,
        Minus6 = 6,
        Minus5 = 7,
        Minus4 = 8,
        Minus3 = 9,
        Minus2 = 10,
        Minus1 = 11,
        Zero = 12,
        Plus1 = 13,
        Plus2 = 14,
        Plus3 = 15,
        Plus4 = 16,
        Plus5 = 17,
        Plus6 = 18
    }

    /// <summary>
    /// Enum for the S.M.
    /// </summary>
    public enum SoundmodeType
    {
        /// <summary>
        /// The values start at 100 and are passed to and from native code unchanged, so they must
        /// match the native numbering.
        /// </summary>
        Standard = 100,
        Music = 101,
        Voice = 102,
        Sports = 103,
        Cinema = 104,
        Night = 105,
        Surround = 106,
        SmartMode = 107,
        Game = 108,
        Adaptive = 109,
        Unknown6 = 110,
        Unknown5 = 111,
        Unknown4 = 112,
        Unknown3 = 113,
        Unknown2 = 114,
        Unknown1 = 115
    }

    /// <summary>
    /// Enum for the S.Status.
    /// </summary>
    public enum SoundbarConnectionStatus
    {
        Disconnected,
        Connnected
    }

    /// <summary>
    /// Enum for the F.Status.
    /// </summary>
    public enum FeatureSupportStatus
    {
        /// <summary>
        /// Values come straight from the native int; negative codes distinguish the unsupported
        /// states.
        /// </summary>
        Supported = 0,
        NotSupported = -1,
        SupportedNotEnabled = -2
    }

    /// <summary>
    /// Enum for the U.E.Levels.
    /// </summary>
    public enum UserEQLevels
    {
        /// <summary>
        /// The members are implicitly 0 to 13, so Minus6 is 0 and zero is 6. These raw numbers are
        /// what the equalizer arrays carry.
        /// </summary>
        Minus6,
        Minus5,
        Minus4,
        Minus3,
        Minus2,
        Minus1,
        zero,
        Plus1,
        Plus2,
        Plus3,
        Plus4,
        Plus5,
        Plus6

    }
}
