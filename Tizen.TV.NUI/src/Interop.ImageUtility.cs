/*
 * Binds a native image object that can be created empty, from an image path or from a raw pixel
 * buffer. The object can then be queried for its path, size, pixel format, texture path, bytes per
 * pixel and buffer, written to a file, or flipped, rotated and scaled. Every entry point is
 * declared once against the Vulkan library and once against the other library under the same
 * native name. Each wrapper reads Tizen.NUI.Graphics.Backend at call time to pick one. The
 * creation methods return a bare IntPtr, the queries and transforms take the object wrapped in a
 * SafeHandle, and Delete takes a bare pointer again.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// Static only and holds no fields, so every call depends solely on its arguments and on
        /// the backend value read at that moment.
        /// </summary>
        internal static class ImageUtility
        {

            /// <summary>
            /// New, NewWithUrl and NewWithImageBuffer return an unwrapped native pointer, and
            /// nothing here ties its lifetime to a managed object; Delete is the call in this class
            /// that takes such a pointer back.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_gl();
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_vk();
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New_WithImageUrl", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr NewWithUrl_gl(string imagePath);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New_WithImageUrl", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr NewWithUrl_vk(string imagePath);
            /// <summary>
            /// The buffer is described by its size in bytes plus width, height and format. For a
            /// tightly packed buffer of width 4, height 2 and a format for which
            /// GetBytesPerPixelFormat returns 4, bufferSize is 4 * 2 * 4 = 32. The clone flag and
            /// releaseFunction go straight to native code with no managed-side handling.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New_WithImageBuffer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr NewWithImageBuffer_gl(IntPtr buffer, uint bufferSize, uint width, uint height, PixelFormat pixelFormat, ReleaseFunction releaseFunction, bool clone);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_New_WithImageBuffer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr NewWithImageBuffer_vk(IntPtr buffer, uint bufferSize, uint width, uint height, PixelFormat pixelFormat, ReleaseFunction releaseFunction, bool clone);
            /// <summary>
            /// The native name here starts with CSharp_Dali rather than Csharp_DaliExt. The
            /// parameter is a raw IntPtr instead of a SafeHandle, so it works on a bare pointer
            /// value such as one returned by New.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_Dali_ImageUtility_delete", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_gl(IntPtr handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_Dali_ImageUtility_delete", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_vk(IntPtr handle);
            /// <summary>
            /// Takes only a path and no image object, so it can be called without creating one.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_ImageUtility_RemoveTexture", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveTexture_gl(string imagePath);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_ImageUtility_RemoveTexture", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveTexture_vk(string imagePath);
            /// <summary>
            /// Works from a format alone, whereas GetBytePerPixel below asks an existing object;
            /// this one is what a caller can use to size a buffer before NewWithImageBuffer.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_ImageUtility_GetBytesPerPixelFormat", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetBytesPerPixelFormat_gl(PixelFormat pixelFormat);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_ImageUtility_GetBytesPerPixelFormat", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetBytesPerPixelFormat_vk(PixelFormat pixelFormat);
            /// <summary>
            /// From here on every native call takes a SafeHandle. The marshaller passes its pointer
            /// and keeps the handle from being released while the call runs, so a concurrent
            /// dispose cannot free the object mid-call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_SetImageUrl", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetImageUrl_gl(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_SetImageUrl", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetImageUrl_vk(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath);
            /// <summary>
            /// GetImageUrl, GetSize, GetTextureUrl and GetBuffer return raw pointers that the
            /// caller converts; the native names of the two URL getters end in PropertyValue.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetImageUrlPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetImageUrl_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetImageUrlPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetImageUrl_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetSize_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetSize_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            /// <summary>
            /// PixelFormat is returned by value as its underlying integer, so the native value must
            /// line up with the managed enum members.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetPixelFormat", CallingConvention = CallingConvention.Cdecl)]
            internal static extern PixelFormat GetPixelFormat_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetPixelFormat", CallingConvention = CallingConvention.Cdecl)]
            internal static extern PixelFormat GetPixelFormat_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetTextureUrlPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetTextureUrl_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetTextureUrlPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetTextureUrl_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetBytePerPixel", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetBytePerPixel_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetBytePerPixel", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetBytePerPixel_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            /// <summary>
            /// Returns only a pointer, and this call does not report the byte count. A caller
            /// reading the pixels needs other values, such as the size and bytes per pixel, to know
            /// how far to read.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetBuffer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetBuffer_gl(global::System.Runtime.InteropServices.SafeHandle handle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_GetBuffer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetBuffer_vk(global::System.Runtime.InteropServices.SafeHandle handle);
            /// <summary>
            /// The bool result is the only signal of whether writing the file succeeded.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_EncodeToFile", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool EncodeToFile_gl(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_EncodeToFile", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool EncodeToFile_vk(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath);
            /// <summary>
            /// Flip, Rotate and Scale return nothing and take no output argument, so any result has
            /// to be read back through the getters on the same handle.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Flip", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Flip_gl(global::System.Runtime.InteropServices.SafeHandle handle, FlipType flipType);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Flip", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Flip_vk(global::System.Runtime.InteropServices.SafeHandle handle, FlipType flipType);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Rotate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Rotate_gl(global::System.Runtime.InteropServices.SafeHandle handle, RotationType rotationType);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Rotate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Rotate_vk(global::System.Runtime.InteropServices.SafeHandle handle, RotationType rotationType);
            /// <summary>
            /// scaledWidth and scaledHeight are unsigned, so a negative int cast by a caller
            /// arrives as a very large value; for example, -1 becomes 4294967295.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Scale", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Scale_gl(global::System.Runtime.InteropServices.SafeHandle handle, uint scaledWidth, uint scaledHeight, Interpolation interpolation);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_ImageUtility_Scale", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Scale_vk(global::System.Runtime.InteropServices.SafeHandle handle, uint scaledWidth, uint scaledHeight, Interpolation interpolation);

            /// <summary>
            /// Each wrapper below has the same shape: a Vulkan check, then the _vk call, otherwise
            /// the _gl call, with arguments forwarded unchanged and results returned as they are.
            /// </summary>
            internal static IntPtr New()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return New_vk();
                }
                else
                {
                   return New_gl();
                }
            }
            /// <summary>
            /// A null or unknown path is passed through unchanged; any failure shows up only in
            /// what the native call returns.
            /// </summary>
            internal static IntPtr NewWithUrl(string imagePath)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return NewWithUrl_vk(imagePath);
                }
                else
                {
                   return NewWithUrl_gl(imagePath);
                }
            }
            /// <summary>
            /// All seven arguments go through in the same order to both declarations, so the two
            /// signatures have to stay in step if either changes.
            /// </summary>
            internal static IntPtr NewWithImageBuffer(IntPtr buffer, uint bufferSize, uint width, uint height, PixelFormat pixelFormat, ReleaseFunction releaseFunction, bool clone)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return NewWithImageBuffer_vk(buffer, bufferSize, width, height, pixelFormat, releaseFunction, clone);
                }
                else
                {
                   return NewWithImageBuffer_gl(buffer, bufferSize, width, height, pixelFormat, releaseFunction, clone);
                }
            }
            /// <summary>
            /// Because the backend is read at call time, the delete goes to the library for the
            /// current backend. If the backend changed after the object was created, it would reach
            /// a different library from the one that made the pointer.
            /// </summary>
            internal static void Delete(IntPtr handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   Delete_vk(handle);
                }
                else
                {
                   Delete_gl(handle);
                }
            }
            internal static void RemoveTexture(string imagePath)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   RemoveTexture_vk(imagePath);
                }
                else
                {
                   RemoveTexture_gl(imagePath);
                }
            }
            /// <summary>
            /// The result depends only on pixelFormat and the current backend; it is the per-pixel
            /// factor in width * height * bytes when sizing a packed buffer.
            /// </summary>
            internal static uint GetBytesPerPixelFormat(PixelFormat pixelFormat)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetBytesPerPixelFormat_vk(pixelFormat);
                }
                else
                {
                   return GetBytesPerPixelFormat_gl(pixelFormat);
                }
            }
            /// <summary>
            /// Returns the native bool unchanged; the wrapper itself adds no check of imagePath.
            /// </summary>
            internal static bool SetImageUrl(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return SetImageUrl_vk(handle, imagePath);
                }
                else
                {
                   return SetImageUrl_gl(handle, imagePath);
                }
            }

            /// <summary>
            /// Returns the stored path as a native pointer; a managed string exists only once the
            /// caller converts it.
            /// </summary>
            internal static IntPtr GetImageUrl(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetImageUrl_vk(handle);
                }
                else
                {
                   return GetImageUrl_gl(handle);
                }
            }
            /// <summary>
            /// The size comes back as one raw pointer, not as separate width and height, so the
            /// caller wraps or reads it.
            /// </summary>
            internal static IntPtr GetSize(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetSize_vk(handle);
                }
                else
                {
                   return GetSize_gl(handle);
                }
            }
            /// <summary>
            /// The returned PixelFormat can be passed to GetBytesPerPixelFormat to get its
            /// per-pixel size.
            /// </summary>
            internal static PixelFormat GetPixelFormat(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetPixelFormat_vk(handle);
                }
                else
                {
                   return GetPixelFormat_gl(handle);
                }
            }
            /// <summary>
            /// Returns a raw pointer, converted by the caller in the same way as the result of
            /// GetImageUrl.
            /// </summary>
            internal static IntPtr GetTextureUrl(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetTextureUrl_vk(handle);
                }
                else
                {
                   return GetTextureUrl_gl(handle);
                }
            }
            /// <summary>
            /// Reads from the object behind handle rather than from a format value, unlike
            /// GetBytesPerPixelFormat.
            /// </summary>
            internal static uint GetBytePerPixel(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetBytePerPixel_vk(handle);
                }
                else
                {
                   return GetBytePerPixel_gl(handle);
                }
            }
            internal static IntPtr GetBuffer(global::System.Runtime.InteropServices.SafeHandle handle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetBuffer_vk(handle);
                }
                else
                {
                   return GetBuffer_gl(handle);
                }
            }
            /// <summary>
            /// A false result is passed back as is; no exception is raised here.
            /// </summary>
            internal static bool EncodeToFile(global::System.Runtime.InteropServices.SafeHandle handle, string imagePath)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return EncodeToFile_vk(handle, imagePath);
                }
                else
                {
                   return EncodeToFile_gl(handle, imagePath);
                }
            }
            /// <summary>
            /// flipType is passed by value as its enum integer, with no validation here.
            /// </summary>
            internal static void Flip(global::System.Runtime.InteropServices.SafeHandle handle, FlipType flipType)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   Flip_vk(handle, flipType);
                }
                else
                {
                   Flip_gl(handle, flipType);
                }
            }
            /// <summary>
            /// rotationType likewise goes to native code unchecked.
            /// </summary>
            internal static void Rotate(global::System.Runtime.InteropServices.SafeHandle handle, RotationType rotationType)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   Rotate_vk(handle, rotationType);
                }
                else
                {
                   Rotate_gl(handle, rotationType);
                }
            }
            /// <summary>
            /// Zero or oversized dimensions are not checked on the managed side.
            /// </summary>
            internal static void Scale(global::System.Runtime.InteropServices.SafeHandle handle, uint scaledWidth, uint scaledHeight, Interpolation interpolation)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   Scale_vk(handle, scaledWidth, scaledHeight, interpolation);
                }
                else
                {
                   Scale_gl(handle, scaledWidth, scaledHeight, interpolation);
                }
            }
        }
    }
}
