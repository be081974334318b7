/*
 * Turns video player callbacks into parameterless events. Each callback logs first and then raises
 * its event, and nothing is raised when no handler is attached.
 */
using System;
using Com.Quavilor.TV.NotificationApp.Interfaces;

#pragma warning disable CS1591

namespace Com.Quavilor.TV.NotificationApp.Video
{
    class VideoPlayerHandler : IVideoPlayerHandler
    {
        public event Action Start;
        public event Action Stop;
        public event Action Error;
        public event Action Prepare;
        public event Action Playing;
        public void OnError(string error)
        {
            NotiLogger.Debug("OnError : " + error);
            // The error text only goes to the log; Error subscribers receive no details.
            Error?.Invoke();
        }
        public void OnPlaying()
        {
            NotiLogger.Debug("OnPlaying");
            Playing?.Invoke();
        }
        public void OnPrepared()
        {
            NotiLogger.Debug("OnPrepare");
            Prepare?.Invoke();
        }
        public void OnStart()
        {
            NotiLogger.Debug("OnStart");
            Start?.Invoke();
        }

        /// <summary>
        /// A pause is reported through the Stop event, since there is no separate pause event.
        /// </summary>
        public void OnPaused()
        {
            NotiLogger.Debug("OnStop");
            Stop?.Invoke();
        }
    }
}
