/*
 * Wraps a native pointer in a SafeHandle whose release only zeroes the handle and frees no native
 * memory; a zero pointer counts as invalid.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal class GLSafeHandle : SafeHandle
    {
        internal GLSafeHandle(IntPtr existingHandle) : base(IntPtr.Zero, true)
        {
            SetHandle(existingHandle);
        }

        public override bool IsInvalid => (handle == IntPtr.Zero);

        protected override bool ReleaseHandle()
        {
            SetHandle(IntPtr.Zero);
            return true;
        }
    }
}
