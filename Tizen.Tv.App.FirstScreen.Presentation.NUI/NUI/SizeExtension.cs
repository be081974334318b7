/*
 * Resizes a Size2D to a given width or height while keeping its aspect ratio, using integer
 * arithmetic.
 */
using Tizen.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Size extensions for easy calculation
    /// </summary>
    public static class SizeExtension
    {
        public static Size2D ScaleToWidth(this Size2D self, int width)
        {
            // width : height = self.Width : self.Height 
            if(self.Width == 0)
            {
                // A zero width returns 0x0 instead of dividing by zero.
                return new Size2D(0, 0);
            }
            else
            {
                // Multiplication comes before division, so only the final result is truncated.
                // Example: 1920x1080 scaled to width 960 gives 1080*960/1920 = 540, and 100x33
                // scaled to width 50 gives 16.
                return new Size2D(width, self.Height * width / self.Width);
            }
        }

        public static Size2D ScaleToHeight(this Size2D self, int height)
        {
            // width : height = self.Width : self.Height 
            if (self.Height == 0)
            {
                return new Size2D(0, 0);
            }
            else
            {
                return new Size2D(self.Width * height / self.Height, height);
            }
        }
    }
}
