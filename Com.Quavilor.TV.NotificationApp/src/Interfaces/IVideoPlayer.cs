using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.NUI.VideoWindowControl;

namespace Com.Quavilor.TV.NotificationApp.Interfaces
{
    /// <summary>
    /// A player of a rich notification's video (MMVideoPlayer for a media URL, IoTVideoPlayer for a camera stream), as
    /// RichVideo drives it: started with a cancellation token, stopped, and shown in its video window.
    /// </summary>
    public interface IVideoPlayer : IDisposable
    {
        event Action Started;
        event Action Stopped;
        event Action<string> ErrorOccured;
        event Action Prepared;
        event Action Playing;

        Task Start(CancellationToken ct);

        void Stop();

        IVideoWindowControl GetVideoWindowControl();
    }

    /// <summary>The player callbacks that VideoPlayerHandler relays to its subscribers.</summary>
    public interface IVideoPlayerHandler
    {
        void OnError(string error);
        void OnPlaying();
        void OnPrepared();
        void OnStart();
        void OnPaused();
    }
}
