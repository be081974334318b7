using System;
using System.Runtime.InteropServices;
using Tizen.Multimedia;
using Tizen.TV.Multimedia;

internal static partial class Interop
{
    /// <summary>
    /// TV extensions of the native player. Every function takes the base player's handle. The
    /// numbers of the enums below (and of PlayerErrorCode, PlayerAdaptiveInfo) are not given
    /// anywhere in the tree: they only keep the members apart and must match the native library's.
    /// </summary>
    internal static class NativePlayer
    {
        internal enum PlayerMissedPluginType
        {
            VideoDecoder,
            AudioDecoder,
        }

        internal enum PlayerSubtitleContentsType
        {
            Text,
        }

        internal enum PlayerSubtitleAttributeType
        {
            REGION_X_POS,
            REGION_Y_POS,
            REGION_WIDTH,
            REGION_HEIGHT,
            FONT_FAMILY,
            FONT_SIZE,
            FONT_WEIGHT,
            FONT_STYLE,
            FONT_COLOR,
            FONT_BG_COLOR,
            FONT_OPACITY,
            FONT_BG_OPACITY,
            FONT_TOC,
            FONT_TOT,
            FONT_TOBR,
            FONT_V_ALIGN,
            FONT_H_ALIGN,
            TIMESTAMP,
            EXSUB_INDEX,
        }

        /// <summary>One track of an adaptive audio stream, as the native side fills it.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct AdaptiveAudioInfo
        {
            public int TrackId;
            public int AdaptationsetId;
            public int Index;
            public int CodecType;
            public int SampleRate;
            public int BitRate;
            public int Channel;
            [MarshalAs(UnmanagedType.LPStr)]
            public string FourCC;
            [MarshalAs(UnmanagedType.LPStr)]
            public string Language;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct AdaptiveVideoInfo
        {
            public int TrackId;
            public uint BitRate;
            public uint Width;
            public uint Height;
            [MarshalAs(UnmanagedType.LPStr)]
            public string FourCC;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct AdaptiveSubtitleInfo
        {
            public int TrackId;
            [MarshalAs(UnmanagedType.LPStr)]
            public string FourCC;
            [MarshalAs(UnmanagedType.LPStr)]
            public string Language;
        }

        /// <summary>Value of an external subtitle setting: a file type or an index.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct ExtSubInfo
        {
            public int Value;

            internal ExtSubInfo(PlayerSubtitleFileType fileType)
            {
                Value = (int)fileType;
            }

            internal ExtSubInfo(int index)
            {
                Value = index;
            }
        }

        /// <summary>The value of a subtitle attribute; which member holds it depends on the type.</summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct SubtitleAttributeData
        {
            [FieldOffset(0)]
            public float _float;
            [FieldOffset(0)]
            public int _int;
            [FieldOffset(0)]
            public IntPtr _str;
        }

        /// <summary>One attribute of an extended subtitle update.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SubtitleAttribute
        {
            public PlayerSubtitleAttributeType Type;
            public uint StartPosition;
            public uint StopPosition;
            public SubtitleAttributeData UnionData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string StartTime;
            [MarshalAs(UnmanagedType.LPStr)]
            public string EndTime;

            /// <summary>The index an EXSUB_INDEX attribute carries.</summary>
            public int ExternalSubtitleIndex => UnionData._int;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate bool DrmInitCompletCallback(out int drmHandle, uint len, IntPtr psshData, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DrmInitDataCallback(int initType, IntPtr psshData, int length, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OtherEventCallback(int type, IntPtr message, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void MissedPluginTypeCallback(PlayerMissedPluginType type, string message, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SpectrumAnalysisCallback(IntPtr userData, IntPtr bands, int size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SubtitleUpdatedCallbackEx(ulong duration, IntPtr sub, PlayerSubtitleContentsType type, uint attributeCount, IntPtr attributes, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SeekCompletedCallback(IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void AudioIsDualmonoCallback(bool isDualMono, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_step_play")]
        internal static extern PlayerErrorCode StepPlay(IntPtr player);

        [DllImport(Libraries.Player, EntryPoint = "player_get_playback_rate")]
        internal static extern PlayerErrorCode GetPlayBackRate(IntPtr player, out double rate);

        [DllImport(Libraries.Player, EntryPoint = "player_set_play_position_ex")]
        internal static extern PlayerErrorCode SetPlayPositionEx(IntPtr player, long milliseconds, bool accurate,
            SeekCompletedCallback callback, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_set_preload_mode")]
        internal static extern PlayerErrorCode SetPreloadMode(IntPtr player, PlayerPreloadMode mode);

        [DllImport(Libraries.Player, EntryPoint = "player_set_app_id")]
        internal static extern PlayerErrorCode SetAppID(IntPtr player, string appId);

        /// <summary>
        /// The value goes by reference in a pointer-sized slot (a number such as the resume time)
        /// or as a string (custom URL options); both bind the same native function.
        /// </summary>
        [DllImport(Libraries.Player, EntryPoint = "player_set_adaptive_streaming_info")]
        internal static extern PlayerErrorCode SetAdaptiveStreamingInfo(IntPtr player, ref IntPtr value, PlayerAdaptiveInfo type);

        [DllImport(Libraries.Player, EntryPoint = "player_set_adaptive_streaming_info")]
        internal static extern PlayerErrorCode SetAdaptiveStreamingInfo(IntPtr player, string value, PlayerAdaptiveInfo type);

        [DllImport(Libraries.Player, EntryPoint = "player_get_track_count")]
        internal static extern PlayerErrorCode GetTrackCount(IntPtr player, StreamType type, out int count);

        [DllImport(Libraries.Player, EntryPoint = "player_select_track")]
        internal static extern PlayerErrorCode SelectTrack(IntPtr player, StreamType type, int index);

        [DllImport(Libraries.Player, EntryPoint = "player_select_track_ex")]
        internal static extern PlayerErrorCode SelectTrack(IntPtr player, StreamType type, int adaptationsetId, int alternateIndex);

        [DllImport(Libraries.Player, EntryPoint = "player_get_current_track")]
        internal static extern PlayerErrorCode GetCurrentTrack(IntPtr player, StreamType type, out int index);

        /// <summary>The caller sizes the array from the track count; the native side fills it.</summary>
        [DllImport(Libraries.Player, EntryPoint = "player_get_adaptive_audio_info")]
        internal static extern PlayerErrorCode GetAdaptiveAudioInfo(IntPtr player, [In, Out] AdaptiveAudioInfo[] info);

        [DllImport(Libraries.Player, EntryPoint = "player_get_adaptive_video_info")]
        internal static extern PlayerErrorCode GetAdaptiveVideoInfo(IntPtr player, [In, Out] AdaptiveVideoInfo[] info);

        [DllImport(Libraries.Player, EntryPoint = "player_get_adaptive_subtitle_info")]
        internal static extern PlayerErrorCode GetAdaptiveSubtitleInfo(IntPtr player, [In, Out] AdaptiveSubtitleInfo[] info, uint count);

        [DllImport(Libraries.Player, EntryPoint = "player_set_audio_is_dualmono_cb")]
        internal static extern PlayerErrorCode SetAudioIsDualmonoCB(IntPtr player, AudioIsDualmonoCallback callback, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_set_other_event_cb")]
        internal static extern PlayerErrorCode SetOtherEventCB(IntPtr player, OtherEventCallback callback, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_set_missed_plugin_info_cb")]
        internal static extern PlayerErrorCode SetMissedPluginInfoCB(IntPtr player, MissedPluginTypeCallback callback, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_set_subtitle_encoding")]
        internal static extern PlayerErrorCode SetSubtitleEncoding(IntPtr player, PlayerSubtitleEncodingType encoding);

        [DllImport(Libraries.Player, EntryPoint = "player_set_ext_subtitle_info")]
        internal static extern PlayerErrorCode SetExtSubtitleInfo(IntPtr player, string key, ref ExtSubInfo info);

        [DllImport(Libraries.Player, EntryPoint = "player_unset_subtitle_updated_cb")]
        internal static extern PlayerErrorCode UnsetSubtitleUpdatedCb(IntPtr player);

        [DllImport(Libraries.Player, EntryPoint = "player_set_subtitle_updated_cb_ex")]
        internal static extern PlayerErrorCode SetSubtitleUpdatedCbEx(IntPtr player, SubtitleUpdatedCallbackEx callback, IntPtr userData);

        [DllImport(Libraries.Player, EntryPoint = "player_set_ini_param")]
        internal static extern PlayerErrorCode SetIniParam(IntPtr player, string param);
    }

    internal static class NativeDisplay
    {
        [DllImport(Libraries.Player, EntryPoint = "player_is_rotatable")]
        internal static extern PlayerErrorCode IsRotatable(IntPtr player, out bool rotatable);

        [DllImport(Libraries.Player, EntryPoint = "player_set_uhd_fit")]
        internal static extern PlayerErrorCode SetUhdFit(IntPtr player, bool fit);

        [DllImport(Libraries.Player, EntryPoint = "player_display_video_at_paused")]
        internal static extern PlayerErrorCode DisplayVideoAtPaused(IntPtr player, bool visible);
    }

    internal static class NativeVR360
    {
        [DllImport(Libraries.Player, EntryPoint = "player_vr360_set_mode")]
        internal static extern PlayerErrorCode SetMode(IntPtr player, VR360Mode mode);
    }
}
