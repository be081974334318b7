// Stands in for the TV platform: the media control server an app playing media runs, so that remote controllers can
// see what plays and send commands. No controller runs here: the server keeps what the app sets and logs it (tag
// MediaControl); no command is ever received.
using System;

namespace Tizen.Multimedia.Remoting
{
    public enum MediaControlContentType
    {
        Image,
        Video,
        Music,
        Other,
    }

    public enum MediaControlCapabilitySupport
    {
        Supported,
        NotSupported,
        NotDecided,
    }

    public enum MediaControlPlaybackState
    {
        None,
        Playing,
        Paused,
        Stopped,
        FastForwarding,
        Rewinding,
        MovingToNext,
        MovingToPrevious,
    }

    public enum MediaControlPlaybackCommand
    {
        Play,
        Pause,
        Stop,
        Next,
        Prev,
        FastForward,
        Rewind,
        Toggle,
    }

    public enum MediaControlRepeatMode
    {
        Off,
        On,
        OneMedia,
    }

    public class MediaControlMetadata
    {
        public string Title { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string Author { get; set; }
        public string Genre { get; set; }
        public string Duration { get; set; }
        public string Date { get; set; }
        public string Copyright { get; set; }
        public string Description { get; set; }
        public string TrackNumber { get; set; }
        public string AlbumArtPath { get; set; }
    }

    public class PlaybackCommand
    {
        public MediaControlPlaybackCommand Action { get; internal set; }
    }

    public class RepeatModeCommand
    {
        public MediaControlRepeatMode Mode { get; internal set; }
    }

    public class ShuffleModeCommand
    {
        public bool Enabled { get; internal set; }
    }

    public class PlaybackActionCommandReceivedEventArgs : EventArgs
    {
        public PlaybackCommand Command { get; internal set; }
    }

    public class RepeatModeCommandReceivedEventArgs : EventArgs
    {
        public RepeatModeCommand Command { get; internal set; }
    }

    public class ShuffleModeCommandReceivedEventArgs : EventArgs
    {
        public ShuffleModeCommand Command { get; internal set; }
    }

    public static class MediaControlServer
    {
        private const string Tag = "MediaControl";

        public static bool IsRunning { get; private set; }

        public static event EventHandler<PlaybackActionCommandReceivedEventArgs> PlaybackActionCommandReceived;
        public static event EventHandler<RepeatModeCommandReceivedEventArgs> RepeatModeCommandReceived;
        public static event EventHandler<ShuffleModeCommandReceivedEventArgs> ShuffleModeCommandReceived;

        public static void Start()
        {
            IsRunning = true;
            Log.Info(Tag, "server started");
        }

        public static void Stop()
        {
            IsRunning = false;
            Log.Info(Tag, "server stopped");
        }

        public static void SetPlaybackContentType(MediaControlContentType type) => Log.Info(Tag, "content type " + type);

        public static void SetRepeatModeCapability(MediaControlCapabilitySupport support) => Log.Info(Tag, "repeat mode " + support);

        public static void SetShuffleModeCapability(MediaControlCapabilitySupport support) => Log.Info(Tag, "shuffle mode " + support);

        public static void SetPlaybackState(MediaControlPlaybackState state, long position) => Log.Info(Tag, "playback " + state + " at " + position);

        public static void SetMetadata(MediaControlMetadata metadata) =>
            Log.Info(Tag, "metadata title=" + metadata.Title + " artist=" + metadata.Artist + " album=" + metadata.Album);

        public static void SetRepeatMode(MediaControlRepeatMode mode) => Log.Info(Tag, "repeat " + mode);

        public static void SetShuffleModeEnabled(bool enabled) => Log.Info(Tag, "shuffle " + enabled);
    }

    /// <summary>
    /// The kinds of file the media scanner tells apart, in the values the TV's content lists give an item's type.
    /// </summary>
    public static class MediaScannerFile
    {
        public enum FileType
        {
            Video = 0,
            Photo = 1,
            Music = 2,
            PVR = 3,
            UHD = 4,
            Scsa = 5,
            Srf = 6,
            Folder = 8,
            UpFolder = 10,
        }
    }
}
