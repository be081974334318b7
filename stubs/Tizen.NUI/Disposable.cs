// Stands in for the TV platform: the UI toolkit's disposable handles (no native object behind them).
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    public enum DisposeTypes
    {
        Explicit = 1,
        Implicit = 2,
    }

    public class Disposable : IDisposable
    {
        protected bool disposed = false;

        /// <summary>The handle the native layer would hold; here only a plain, empty marker.</summary>
        internal HandleRef swigCPtr;

        public Disposable()
        {
            swigCPtr = new HandleRef(this, IntPtr.Zero);
        }

        internal Disposable(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected internal bool Disposed => disposed;

        internal static HandleRef getCPtr(Disposable obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;

        public void Dispose()
        {
            Dispose(DisposeTypes.Explicit);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;
            swigCPtr = new HandleRef(null, IntPtr.Zero);
            disposed = true;
        }
    }
}
