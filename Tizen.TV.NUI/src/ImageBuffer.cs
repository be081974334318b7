using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// An image held by the native image utility, shown through its texture URL.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class ImageBuffer : IDisposable
    {
        private ImageBufferSafeHandle handle;

        /// <summary>
        /// Loads the image file into a new buffer.
        /// </summary>
        /// <param name="imagePath">The image file.</param>
        public ImageBuffer(string imagePath)
        {
            SecurityUtil.CheckPlatFormPrivileges();
            if (imagePath == null)
            {
                throw new ArgumentNullException(nameof(imagePath));
            }
            handle = new ImageBufferSafeHandle(Interop.ImageUtility.NewWithUrl(imagePath));
        }

        /// <summary>
        /// The URL under which the buffer's texture is shown; empty when there is none.
        /// </summary>
        public string GetTextureUrl()
        {
            IntPtr url = Interop.ImageUtility.GetTextureUrl(handle);
            return Marshal.PtrToStringAnsi(url) ?? "";
        }

        /// <summary>
        /// Frees the native buffer.
        /// </summary>
        public void Dispose()
        {
            handle?.Dispose();
            handle = null;
        }
    }
}
