// Stands in for the TV platform: the IoT player, which plays a camera's RTSP stream in a picture-in-picture window. No
// stream is fetched or decoded here: the player walks its states as asked (prepared, connected, playing, back) and
// tells its listener of each change on the main loop; each step is logged (I/IoTPlayer: …).
using System;
using Tizen.StandIn;
using Tizen.TV.NUI.VideoWindowControl;

namespace Tizen.TV.Service.IoTPlayer
{
    public enum IoTPlayerState
    {
        None,
        IdleInternal,
        PreparedInternal,
        Connected,
        Ready,
        Playing,
        PipPlaying,
    }

    public enum IoTPlayerError
    {
        None,
        InvalidParameter,
        InvalidOperation,
        ConnectionFailed,
    }

    public enum IoTPlayerEvent
    {
        None,
        BufferingStart,
        BufferingEnd,
    }

    public enum IoTPlayerMode
    {
        BroadcastingMode,
        PipMode,
    }

    public enum IoTPlayerRtspLowerTransport
    {
        Udp,
        Tcp,
    }

    public interface IIoTPlayerListener
    {
        void ProcessEvent(IIoTPlayer player, IoTPlayerEvent ev);

        void ProcessStateEvent(IIoTPlayer player, IoTPlayerState state, IoTPlayerError error);
    }

    public interface IIoTPlayer : IDisposable
    {
        void SetListener(IIoTPlayerListener listener);
        void UnsetListener();
        IVideoWindowControl GetVideoWindowControl();
        void SetRtspLowerTransport(IoTPlayerRtspLowerTransport transport);
        void SetAudioMute(bool mute);
        void Prepare(IoTPlayerMode mode);
        void Unprepare();
        void Connect(string uri);
        void Disconnect();
        bool AllocatePipResource();
        void Start();
    }

    public static class IoTPlayerFactory
    {
        public static IIoTPlayer Create() => new Player();

        sealed class Player : IIoTPlayer
        {
            IIoTPlayerListener listener;

            public void SetListener(IIoTPlayerListener listener) => this.listener = listener;

            public void UnsetListener() => listener = null;

            public IVideoWindowControl GetVideoWindowControl() => new WindowControl();

            public void Dispose() => listener = null;

            public void SetRtspLowerTransport(IoTPlayerRtspLowerTransport transport)
            {
            }

            public void SetAudioMute(bool mute)
            {
            }

            public void Prepare(IoTPlayerMode mode) => Go(IoTPlayerState.PreparedInternal, "prepare " + mode);

            public void Unprepare() => Go(IoTPlayerState.IdleInternal, "unprepare");

            public void Connect(string uri)
            {
                if (string.IsNullOrEmpty(uri))
                    throw new ArgumentException("Invalid uri");
                Go(IoTPlayerState.Connected, "connect " + uri);
            }

            public void Disconnect() => Go(IoTPlayerState.PreparedInternal, "disconnect");

            public bool AllocatePipResource() => true;

            public void Start() => Go(IoTPlayerState.Playing, "start");

            /// <summary>The picture-in-picture window: its area is logged, nothing is drawn.</summary>
            sealed class WindowControl : IVideoWindowControl
            {
                public void SetDisplayArea(int x, int y, int width, int height) => Log.Info("IoTPlayer", $"window {x},{y} {width}x{height}");

                public void SetEcoreWindowHandle(IntPtr handle)
                {
                }
            }

            void Go(IoTPlayerState state, string step)
            {
                Log.Info("IoTPlayer", step);
                MainLoop.Post(() => listener?.ProcessStateEvent(this, state, IoTPlayerError.None));
            }
        }
    }
}
