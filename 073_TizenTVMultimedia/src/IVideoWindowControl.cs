using System;

namespace Tizen.TV.NUI.VideoWindowControl
{
    /// <summary>
    /// Lets a video view place the video of a player: the view hands its area and window to the
    /// player through this.
    /// </summary>
    public interface IVideoWindowControl
    {
        void SetDisplayArea(int x, int y, int width, int height);

        void SetEcoreWindowHandle(IntPtr handle);
    }
}
