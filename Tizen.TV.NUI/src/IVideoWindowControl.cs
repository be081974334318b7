using System;

namespace Tizen.TV.NUI.VideoWindowControl
{
    /// <summary>
    /// What a video canvas needs from a player: where to show the video, and on which window.
    /// </summary>
    public interface IVideoWindowControl
    {
        /// <summary>
        /// Sets the area of the window in which the video is shown.
        /// </summary>
        void SetDisplayArea(int x, int y, int width, int height);

        /// <summary>
        /// Sets the native window the video is shown on.
        /// </summary>
        void SetEcoreWindowHandle(IntPtr handle);
    }
}
