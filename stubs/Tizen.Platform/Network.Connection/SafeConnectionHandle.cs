// Stands in for the TV platform: the handle of the connection manager that the TV connection C API takes.
using System;
using System.Runtime.InteropServices;

namespace Tizen.Network.Connection
{
    public sealed class SafeConnectionHandle : SafeHandle
    {
        internal SafeConnectionHandle(IntPtr handle) : base(handle, true)
        {
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle()
        {
            SetHandle(IntPtr.Zero);
            return true;
        }
    }
}
