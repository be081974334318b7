using System;
using System.Runtime.InteropServices;
using Tizen.Multimedia;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Player instance to set ResumeTime for adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.Player"/>
    /// <example>
    /// <code>
    /// //set ResumeTime
    /// Player.AdaptiveStreamInfo.SetResumeTime(time);
    /// </code>
    /// </example>
    public class AdaptiveStreamInfo
    {
        private const string LogTag = "Tizen.Multimedia.Player";
        private Player player;

        /// <summary>
        /// Construction fails unless the player's source is an adaptive-streaming URI, so every
        /// AdaptiveStreamInfo belongs to a player that can accept a resume time.
        /// </summary>
        internal AdaptiveStreamInfo(Player owner)
        {
            player = owner;
            if (player.UriType == null)
            {
                throw new InvalidOperationException("Source does not set or is not MediaUriSource");
            }
            if (!player.UriType.isAdaptiveStream())
            {
                throw new InvalidOperationException("MediaUriSource is not adaptive streaming");
            }
        }

        /// <summary>
        /// ResumeTime sets in milliseconds.
        /// This function is supported for adaptive streaming.
        /// When the player is resuming after paused or initial launching, the playback start position could be configured.
        /// This configuration only works when the player state is transitioning from READY to PLAYING or PAUSED to PLAYING.
        /// </summary>
        /// <param name="time">Optional resume time. Zero value is used to reset resume time, if needed.</param>
        public void SetResumeTime(UInt32 time)
        {
            // Setting the resume time is only accepted while the player is in the Idle state; any
            // other state throws before the native call is made.
            player.ValidatePlayerState(PlayerState.Idle);
            Log.Info(LogTag, "Sets native AdaptiveStreamingInfo");
            // The native call takes its value through a pointer-sized slot, so the millisecond
            // count travels inside an IntPtr instead of pointing at memory. For example, 5000
            // resumes playback at five seconds, and 0 clears the resume time.
            IntPtr resumeTime = new IntPtr(time);
            PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.SetAdaptiveStreamingInfo(player.Handle, ref resumeTime, PlayerAdaptiveInfo.ResumeTime), "Failed to set resume time");
        }
    }

    /// <summary>
    /// Represent audio stream (track) information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.AudioAdaptiveTrackInfo"/>
    /// <example>
    /// <code>
    /// //Get AudioStreamInfo instance from AdaptiveTrackInfo.Tracks
    /// var audioTrack = _player.AudioStreaming.Tracks[0];
    /// Tizen.Log.Info("SampleProgram", "Codec : " + audioTrack.Codec);
    /// Tizen.Log.Info("SampleProgram", "Language : " + audioTrack.Language);
    /// Tizen.Log.Info("SampleProgram", "SampleRate : " + audioTrack.SampleRate);
    /// Tizen.Log.Info("SampleProgram", "BitRate : " + audioTrack.BitRate);
    /// Tizen.Log.Info("SampleProgram", "Channel : " + audioTrack.Channel);
    /// </code>
    /// </example>
    public class AudioStreamInfo
    {
        /// <summary>
        /// TrackId is copied from the native record and is not exposed to the app, which selects
        /// tracks by their position in Tracks.
        /// </summary>
        internal int TrackId { get; }
        internal int CodecType;
        /// <summary>
        /// AdaptationsetId and AlternateIndex are kept only so that DASH audio selection can
        /// address a track by adaptation set and alternate index instead of by position.
        /// </summary>
        internal int AdaptationsetId;
        internal int AlternateIndex;

        /// <summary>
        /// String value represents codec FourCC code.
        /// </summary>
        public string Codec { get; }
        /// <summary>
        /// String value represents language code.
        /// </summary>
        public string Language { get; }
        /// <summary>
        /// SampleRate of current track.
        /// </summary>
        public int SampleRate { get; }
        /// <summary>
        /// Bitrate of current track.
        /// </summary>
        public int BitRate { get; }
        /// <summary>
        /// Audio channel counts dependant on current track.
        /// </summary>
        public int Channel { get; }

        internal AudioStreamInfo(Interop.NativePlayer.AdaptiveAudioInfo info)
        {
            TrackId = info.TrackId;
            Codec = info.FourCC;
            CodecType = info.CodecType;
            Language = info.Language;
            SampleRate = info.SampleRate;
            BitRate = info.BitRate;
            Channel = info.Channel;
            AdaptationsetId = info.AdaptationsetId;
            AlternateIndex = info.Index;
        }
    }

    /// <summary>
    /// Represent video stream (track) information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.VideoAdaptiveTrackInfo"/>
    /// <example>
    /// <code>
    /// //Get VideoStreamInfo instance from VideoAdaptiveTrackInfo.Tracks
    /// var videoTrack = _player.VideoStreaming.Tracks[1];
    /// Tizen.Log.Info("SampleProgram", "Codec : " + videoTrack.Codec);
    /// Tizen.Log.Info("SampleProgram", "BitRate : " + videoTrack.BitRate);
    /// Tizen.Log.Info("SampleProgram", "Size : " + videoTrack.Size);
    /// </code>
    /// </example>
    public class VideoStreamInfo
    {
        internal int TrackId { get; }
 
        /// <summary>
        /// String value represents codec FourCC code.
        /// </summary>
        public string Codec { get; }
        /// <summary>
        /// Bitrate of current track.
        /// </summary>
        public int BitRate { get; }
        /// <summary>
        /// Represents current track size.
        /// </summary>
        public Size Size { get; }
 
        internal VideoStreamInfo(Interop.NativePlayer.AdaptiveVideoInfo info)
        {
            TrackId = info.TrackId;
            Codec = info.FourCC;
            // The native bit rate, width and height are cast to int, so values above int.MaxValue
            // would wrap to negative numbers.
            BitRate = (int)info.BitRate;
            Size = new Size((int)info.Width, (int)info.Height);
        }
    }

    /// <summary>
    /// Represent subtitle stream (track) information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.SubtitleAdaptiveTrackInfo"/>
    /// <example>
    /// <code>
    /// //Get SubtitleStreamInfo instance from SubtitleAdaptiveTrackInfo.Tracks
    /// var subtitleTrack = _player.SubtitleStreaming.Tracks[0];
    /// Tizen.Log.Info("SampleProgram", "Codec : " + subtitleTrack.Codec);
    /// Tizen.Log.Info("SampleProgram", "Language : " + subtitleTrack.Language);
    /// </code>
    /// </example>
    public class SubtitleStreamInfo
    {
        internal int TrackId { get; }

        /// <summary>
        /// String value represents codec FourCC code.
        /// </summary>
        public string Codec { get; }
        /// <summary>
        /// String value represents language code.
        /// </summary>
        public string Language { get; }

        internal SubtitleStreamInfo(Interop.NativePlayer.AdaptiveSubtitleInfo info)
        {
            TrackId = info.TrackId;
            Codec = info.FourCC;
            Language = info.Language;
        }
    }

    /// <summary>
    /// Base class to receive track-related information from adaptive streaming
    /// </summary>
    public abstract class AdaptiveTrackInfo
    {
        /// <summary>
        /// trackCount is read once, when the object is built, so range checks and the Tracks arrays
        /// reflect the stream as it was at that moment.
        /// </summary>
        internal Player player;
        private StreamType type;
        internal int trackCount;
        internal const string LogTag = "Tizen.Multimedia.Player";

        internal AdaptiveTrackInfo(Player owner, StreamType streamType)
        {
            player = owner;
            type = streamType;
            // Any native error while counting tracks is reported as NotSupportedException, not as
            // a player error, so callers see this stream type as unavailable.
            PlayerErrorCode err = Interop.NativePlayer.GetTrackCount(player.Handle, type, out trackCount);
            if (err != PlayerErrorCode.None)
            {
                throw new NotSupportedException("Fails to get track count");
            }
            Log.Info(LogTag, string.Format("Track count : {0}", trackCount));
        }
 
        /// <summary>
        /// Selected track number
        /// </summary>
        public int Selected
        {
            get { return GetSelected(); }
            set
            {
                // Valid selections run from 0 to trackCount - 1. With three tracks, 3 or -1 throws
                // before the native select is called. With zero tracks, every value throws.
                RangeCheck(value);
                Select(value);
            }
        }

        /// <summary>
        /// This rule is shared by the base and derived Selected setters, so each native select is
        /// only reached with an index inside the track list.
        /// </summary>
        internal void RangeCheck(int select)
        {
            if (select >= trackCount || select < 0)
            {
                throw new ArgumentOutOfRangeException(string.Format("Invalid selection. The value should be {0} ~ {1}", 0, trackCount - 1));
            }
        }
 
        internal void Select(int track)
        {
            PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.SelectTrack(player.Handle, type, track), "Failed to select track");
        }
 
        internal int GetSelected()
        {
            int track;
            PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.GetCurrentTrack(player.Handle, type, out track), "Failed to get current track");
            return track;
        }
    }

    /// <summary>
    /// Player instance to receive audio track-related information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.AudioStreamInfo"/>
    /// <example>
    /// <code>
    /// //Get AudioAdaptiveTrackInfo instance from Player
    /// var audioTrackInfo = _player.AudioStreamInfo;
    /// </code>
    /// </example>
    public class AudioAdaptiveTrackInfo : AdaptiveTrackInfo
    {
        internal AudioAdaptiveTrackInfo(Player owner) : base(owner, StreamType.Audio)
        {
            try
            {
                // The buffer is sized from trackCount, and the native call fills it in place, so
                // the count and the buffer must come from the same stream state.
                var info = new Interop.NativePlayer.AdaptiveAudioInfo[trackCount];
                PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.GetAdaptiveAudioInfo(player.Handle, info), "Failed to get AdaptiveAudioInfo");
 
                Tracks = new AudioStreamInfo[trackCount];
 
                for (int i = 0; i < trackCount; i++)
                {
                    Log.Info(LogTag, string.Format("Index {0}", i));
                    Log.Info(LogTag, string.Format("ID : {0}, Bitrate : {1}, SampleRate : {2}", info[i].TrackId, info[i].BitRate, info[i].SampleRate));
                    Log.Info(LogTag, string.Format("AdaptationsetId : {0}, Index : {1}, Channel : {2}", info[i].AdaptationsetId, info[i].Index, info[i].Channel));
                    Log.Info(LogTag, string.Format("FourCC : {0}, CodecType : {1}, Language : {2}", info[i].FourCC, info[i].CodecType, info[i].Language));
                    Tracks[i] = new AudioStreamInfo(info[i]);
                }
            }
            catch (Exception e)
            {
                Log.Error(LogTag, "Exception : " + e);
                // Rethrowing with "throw e" resets the stack trace to this constructor, so the
                // logged message holds the original trace.
                throw e;
            }
        }
 
        /// <summary>
        /// Contains all audio track information from current adaptive streaming.
        /// </summary>
        public AudioStreamInfo[] Tracks { get; internal set; }
 
        /// <summary>
        /// Selected audio track number
        /// </summary>
        public new int Selected
        {
            get { return GetSelected(); }
            set
            {
                RangeCheck(value);
                // DASH streams address an audio track by its adaptation set and alternate index.
                // Other adaptive streams use the plain track index.
                if (player.UriType.isDashStreaming())
                {
                    int adaptationsetId = Tracks[value].AdaptationsetId;
                    int alternateIndex = Tracks[value].AlternateIndex;
 
                    Log.Info(LogTag, string.Format("Dash Aduio Adaptation ID {0}, Alternate Index {1}", adaptationsetId, alternateIndex));
                    // This overload takes the adaptation set and alternate index in place of the
                    // track number; both come from the track the app chose.
                    PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.SelectTrack(player.Handle, StreamType.Audio, adaptationsetId, alternateIndex), "Failed to select track");
                }
                else
                {
                    Select(value);
                }
            }
        }
    }

    /// <summary>
    /// Player instance to receive video track-related information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.VideoStreamInfo"/>
    /// <example>
    /// <code>
    /// //Get VideoAdaptiveTrackInfo instance from Player
    /// var videoTrackInfo = _player.VideoStreamingInfo;
    /// </code>
    /// </example>
    public class VideoAdaptiveTrackInfo : AdaptiveTrackInfo
    {
        internal VideoAdaptiveTrackInfo(Player owner) : base(owner, StreamType.Video)
        {
            try
            {
                var info = new Interop.NativePlayer.AdaptiveVideoInfo[trackCount];
                PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.GetAdaptiveVideoInfo(player.Handle, info), "Failed to get AdaptiveVideoInfo");
 
                Tracks = new VideoStreamInfo[trackCount];
 
                for (int i = 0; i < trackCount; i++)
                {
                    Log.Info(LogTag, string.Format("Index {0}", i));
                    Log.Info(LogTag, string.Format("ID : {0}, Bitrate : {1}, " +  "Width : {2}, Height : {3}, FourCC : {4}", info[i].TrackId, info[i].BitRate, info[i].Width, info[i].Height, info[i].FourCC));
                    Tracks[i] = new VideoStreamInfo(info[i]);
                }
            }
            catch (Exception e)
            {
                Log.Error(LogTag, "Exception : " + e);
                throw e;
            }
        }
 
        /// <summary>
        /// Contains all video track information from current adaptive streaming.
        /// </summary>
        public VideoStreamInfo[] Tracks { get; internal set; }
    }

    /// <summary>
    /// Player instance to receive subtitle track-related information from adaptive streaming
    /// </summary>
    /// <seealso cref="Tizen.TV.Multimedia.SubtitleStreamInfo"/>
    /// <example>
    /// <code>
    /// //Get SubtitleAdaptiveTrackInfo instance from Player
    /// var subtitleTrackInfo = _player.SubtitleStreamingInfo;
    /// </code>
    /// </example>
    public class SubtitleAdaptiveTrackInfo : AdaptiveTrackInfo
    {
        internal SubtitleAdaptiveTrackInfo(Player owner) : base(owner, StreamType.Text)
        {
            try
            {
                var info = new Interop.NativePlayer.AdaptiveSubtitleInfo[trackCount];
                // Unlike the audio and video queries, the subtitle query is also given the buffer
                // length as an explicit count.
                PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativePlayer.GetAdaptiveSubtitleInfo(player.Handle, info, (uint)trackCount), "Failed to get AdaptiveSubtitleInfo");
 
                Tracks = new SubtitleStreamInfo[trackCount];
                for (int i = 0; i < trackCount; i++)
                {
                    Log.Info(LogTag, string.Format("Index {0}", i));
                    Log.Info(LogTag, string.Format("ID : {0}, FourCC : {1}, " +  "Language : {2}", info[i].TrackId, info[i].FourCC, info[i].Language));
                    Tracks[i] = new SubtitleStreamInfo(info[i]);
                }
            }
            catch (Exception e)
            {
                Log.Error(LogTag, "Exception : " + e);
                throw e;
            }
        }
 
        /// <summary>
        /// Contains all subtitle track-related information from current adaptive streaming.
        /// </summary>
        public SubtitleStreamInfo[] Tracks { get; internal set; }
    }
}
