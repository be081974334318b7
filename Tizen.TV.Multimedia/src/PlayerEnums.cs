namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Whether the player waits, while preparing, to seek to the start position. The values pass
    /// to the native player unchanged; no caller names a member.
    /// </summary>
    public enum PlayerPreloadMode
    {
    }

    /// <summary>Starting bitrate of a live adaptive stream.</summary>
    public enum BitrateLevel
    {
        Highest,
        Middle,
        Lowest,
    }

    /// <summary>Character encoding of a subtitle file; values pass to the native player unchanged.</summary>
    public enum PlayerSubtitleEncodingType
    {
    }

    /// <summary>Format of an external subtitle file; values pass to the native player unchanged.</summary>
    public enum PlayerSubtitleFileType
    {
    }

    /// <summary>Projection mode of a 360 video; values pass to the native player unchanged.</summary>
    public enum VR360Mode
    {
    }

    /// <summary>Result of a native player call; None is success.</summary>
    internal enum PlayerErrorCode
    {
        None = 0,
        InvalidArgument,
        NotSupportFormat,
        NotSupportedAudioCodecEx,
        NotSupportedVideoCodecEx,
        DrmInfo,
    }

    /// <summary>Kind of adaptive streaming information set on the native player.</summary>
    internal enum PlayerAdaptiveInfo
    {
        UrlCustom,
        ResumeTime,
    }

    /// <summary>Outcome of a platform privilege check, cached per player.</summary>
    internal enum ResultOfPrivilegeCheck
    {
        NotDecidedYet,
        Allowed,
        Denied,
    }
}
