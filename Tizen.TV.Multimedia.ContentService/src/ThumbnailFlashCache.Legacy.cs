/*
 * Binds the thumbnail flash cache library. Init opens a cache at a path and DeInit closes it. A
 * parameter object made by CreateParam carries a file name, URL and x and y sizes, and SaveFile
 * stores an image and a preset buffer under those parameters. Unlike the content agent bindings,
 * every call reports success as a bool rather than an ErrorCode, and the two string getters copy
 * the returned text and free it through Interop.Libc.Free.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        /// <summary>
        /// Holds one IntPtr, so its layout matches a native pointer: by value it passes the
        /// pointer, and by ref it passes a pointer to a pointer. The default value is a zero
        /// pointer.
        /// </summary>
        internal struct ThumbnailFlashCacheParamHandle
        {
            private IntPtr _nPtr;

            /// <summary>
            /// Private, so values are created only through the implicit conversion from IntPtr.
            /// </summary>
            private ThumbnailFlashCacheParamHandle(IntPtr nPtr)
            {
                _nPtr = nPtr;
            }

            /// <summary>
            /// Lets a raw IntPtr be used wherever the handle is expected, with no check on its
            /// value.
            /// </summary>
            public static implicit operator ThumbnailFlashCacheParamHandle(IntPtr value)
            {
                return new ThumbnailFlashCacheParamHandle(value);
            }

            /// <summary>
            /// Returns the wrapped pointer unchanged, so IntPtr to handle and back gives the same
            /// value.
            /// </summary>
            public static implicit operator IntPtr(ThumbnailFlashCacheParamHandle param)
            {
                return param._nPtr;
            }
        }

        internal static class CSFThumbnailFlashcache
        {
            /// <summary>
            /// Writes the new handle into pParam; the bool return uses 4-byte marshaling.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_create_thumbnail_flash_cache_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool CreateParam(
                ref ThumbnailFlashCacheParamHandle pParam);

            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_destroy_thumbnail_flash_cache_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool DestroyParam(
                ThumbnailFlashCacheParamHandle pParam);

            /// <summary>
            /// The file name is copied into a temporary native buffer for the call only.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_set_thumbnail_flash_cache_filename", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool SetFileName(
                ThumbnailFlashCacheParamHandle pParam, 
                string filename);

            /// <summary>
            /// The URL is passed as a null-terminated native string.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_set_thumbnail_flash_cache_url", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool SetURL(
                ThumbnailFlashCacheParamHandle pParam, 
                string url);

            /// <summary>
            /// Sets the x size as a plain int.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_set_thumbnail_flash_cache_xsize", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool SetXSize(
                ThumbnailFlashCacheParamHandle pParam, 
                int xsize);

            /// <summary>
            /// Sets the y size as a plain int.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_set_thumbnail_flash_cache_ysize", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool SetYSize(
                ThumbnailFlashCacheParamHandle pParam, 
                int ysize);

            /// <summary>
            /// Raw file name getter; its wrapper frees the returned pointer.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_get_thumbnail_flash_cache_filename", CallingConvention = CallingConvention.Cdecl)]
            private static extern bool GetFileName(
                ThumbnailFlashCacheParamHandle pParam, 
                ref IntPtr filename);
            
            /// <summary>
            /// Copies the file name and frees the native buffer. A false result still lets a
            /// returned string through, and a zero pointer leaves filename unchanged.
            /// </summary>
            public static bool GetFileName(ThumbnailFlashCacheParamHandle pParam, ref string filename)
            {
                IntPtr intPtr = IntPtr.Zero;
                bool result = GetFileName(pParam, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    filename = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_get_thumbnail_flash_cache_url", CallingConvention = CallingConvention.Cdecl)]
            private static extern bool GetURL(
                ThumbnailFlashCacheParamHandle pParam, 
                ref IntPtr url);

            /// <summary>
            /// Copies the URL and frees the native buffer; it returns the native bool unchanged.
            /// </summary>
            public static bool GetURL(ThumbnailFlashCacheParamHandle pParam, ref string url)
            {
                IntPtr intPtr = IntPtr.Zero;
                bool result = GetURL(pParam, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    url = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }
            
            /// <summary>
            /// Reads the x size through xsize.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_get_thumbnail_flash_cache_xsize", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetXSize(
                ThumbnailFlashCacheParamHandle pParam,
                ref int xsize);

            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_get_thumbnail_flash_cache_ysize", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetYSize(
                ThumbnailFlashCacheParamHandle pParam,
                ref int ysize);

            /// <summary>
            /// The cache path is passed as a native string for this call only.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_thumbnail_flash_cache_init", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool Init(
                string strCachePath);

            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_thumbnail_flash_cache_deinit", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool DeInit();

            /// <summary>
            /// The image and preset buffer go as raw pointers with no marshaling, so the caller
            /// must keep them valid for the call.
            /// </summary>
            [DllImport("libcsf-thumbnail-flash-cache.so.18", EntryPoint = "csf_thumbnail_flash_cache_save_file", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool SaveFile(
                ThumbnailFlashCacheParamHandle pParam,
                IntPtr image,
                IntPtr presetBuffer);
        }
    }
}
