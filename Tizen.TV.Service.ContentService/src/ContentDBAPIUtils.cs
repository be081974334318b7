using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tizen.TV.Service.ContentService
{
    internal static class ContentDBAPIUtils
    {
        /// <summary>
        /// Convert IntPtr to utf8 string.
        /// </summary>
        /// <param name="ptr">IntPtr contains utf8 string.</param>
        /// <returns>A String converted from utf8 string.</returns>
        public static string PtrToStringUtf8(IntPtr ptr)
        {
            // A null pointer gives an empty string, so callers cannot tell a null native result
            // from an empty one.
            if (ptr == IntPtr.Zero)
            {
                return "";
            }
            int length = 0;
            // Precondition: the buffer must be NUL-terminated. Bytes 61 62 00 give length 2.
            while (Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
            if (length == 0)
            {
                return "";
            }
            byte[] buffer = new byte[length];
            Marshal.Copy(ptr, buffer, 0, length);
            // Decoded as UTF-8 whatever charset the native side was called with.
            return Encoding.UTF8.GetString(buffer);
        }
    }
}
