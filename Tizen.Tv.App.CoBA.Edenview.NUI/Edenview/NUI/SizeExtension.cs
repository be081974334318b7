/*
 * Scales a Size2D to a given width or height while keeping its aspect ratio, in integer
 * arithmetic; a zero dimension to divide by gives 0x0.
 */
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public static class SizeExtension
    {
        public static Size2D ScaleToWidth(this Size2D self, int width)
        {
            if(self.Width == 0)
            {
                return new Size2D (0, 0);
            }
            // Multiplies before dividing so that integer truncation happens only once: 1920x1080
            // scaled to width 960 gives 1080*960/1920 = 540.
            return new Size2D(width, self.Height * width / self.Width);
        }

        public static Size2D ScaleToHeight(this Size2D self, int height)
        {
            if (self.Height == 0 )
            {
                return new Size2D (0, 0);
            }
            return new Size2D(self.Width * height / self.Height, height);
        }
    }
}
