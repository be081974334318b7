using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Picks the representative colour of an image file through the TV extension of the toolkit
    /// (Interop.ImageColorPick).
    /// </summary>
    public class ImageColorPicker
    {
        private static readonly ImageColorPicker instance = new ImageColorPicker();

        private ImageColorPicker()
        {
        }

        public static ImageColorPicker Instance => instance;

        /// <summary>
        /// The colour picked from the image: the native value is the colour's four floats, red,
        /// green, blue and alpha. Throws when the image gives no colour.
        /// </summary>
        public Color GetImageColorPick(string imagePath)
        {
            IntPtr value = Interop.ImageColorPick.GetColorPickValueSync(imagePath);
            if (value == IntPtr.Zero)
            {
                throw new InvalidOperationException("No colour picked from " + imagePath);
            }
            float[] rgba = new float[4];
            Marshal.Copy(value, rgba, 0, 4);
            return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
        }
    }
}
