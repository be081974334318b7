/*
 * Owns a native image buffer pointer: releasing the SafeHandle frees it with
 * Interop.ImageUtility.Delete and zeroes the handle, and a zero pointer is invalid and never
 * released.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal class ImageBufferSafeHandle : SafeHandle
    {
        internal ImageBufferSafeHandle(IntPtr existingHandle) : base(IntPtr.Zero, true)
        {
            SetHandle(existingHandle);
        }

        public override bool IsInvalid => (handle == IntPtr.Zero);

        protected override bool ReleaseHandle()
        {
            Interop.ImageUtility.Delete(handle);
            SetHandle(IntPtr.Zero);
            return true;
        }
    }
}
