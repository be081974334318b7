/*
 * Wraps a native render-complete signal pointer so managed code can connect, disconnect and count
 * native callbacks on it. The native signal is deleted only when this object owns it, either by an
 * explicit Dispose on the main thread or through DisposeQueue after the finalizer runs. Each
 * native call is followed by a pending-exception check that rethrows any error the native side
 * recorded.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class FlattenViewRenderCompleteSignal : IDisposable
    {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        protected bool swigCMemOwn;
        private bool isDisposeQueued = false;
        protected bool disposed = false;
        /// <summary>
        /// cMemoryOwn decides whether disposal deletes the native signal, so pass false for a
        /// pointer whose lifetime is managed elsewhere.
        /// </summary>
        internal FlattenViewRenderCompleteSignal(global::System.IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        /// <summary>
        /// A null wrapper yields a zero handle, so native calls receive a null pointer instead of
        /// the method throwing on obj.swigCPtr.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(FlattenViewRenderCompleteSignal obj)
        {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// The finalizer frees nothing itself; it hands the object to DisposeQueue so the release
        /// can happen later on the main thread, and the flag stops it being queued twice.
        /// </summary>
        ~FlattenViewRenderCompleteSignal()
        {
            if (!isDisposeQueued)
            {
                isDisposeQueued = true;
                DisposeQueue.Instance.Add(this);
            }
        }

        public void Dispose()
        {
            // Check if Dispose(bool) is being called on Main Thread.
            if (!Window.IsInstalled())
            {
                // @Note Due to the restriction of DisposeQueue and lack of reference counting,
                //       we cannot manage Dispose here by splitting it in changing type manner like
                //       Control, View and so on.
                //       So, we just throw an exception.
                throw new InvalidOperationException("This API called from separate thread. This API must be called from MainThread.");
            }

            // An object already queued by its finalizer is disposed as Implicit; otherwise it is
            // disposed as Explicit and finalization is suppressed, since the finalizer would have
            // nothing left to do.
            if (isDisposeQueued)
            {
                Dispose(DisposeTypes.Implicit);
            }
            else
            {
                Dispose(DisposeTypes.Explicit);
                global::System.GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            // Repeated calls return here, so the native delete runs at most once per object.
            if (disposed)
            {
                return;
            }
            //Release your own unmanaged resources here.
            //You should not access any managed member here since the disposed flag(or DisposeQueue) will ensure the domain is alive.
            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {

                if (swigCMemOwn)
                {
                    // Ownership is cleared before the delete, so no later path can delete the same
                    // pointer again.
                    swigCMemOwn = false;

                    Interop.FlattenView.Delete_RenderCompleteSignal(swigCPtr);
                }
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
            disposed = true;
        }

        public void Connect(global::System.Delegate func)
        {
            // The caller must keep the delegate referenced while it is connected, because the
            // function pointer does not stop the delegate from being garbage-collected.
            global::System.IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(func);
            Interop.FlattenView.RenderCompleteSignalConnect(swigCPtr, new global::System.Runtime.InteropServices.HandleRef(this, funcPtr));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Disconnect(global::System.Delegate func)
        {
            global::System.IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(func);
            Interop.FlattenView.RenderCompleteSignalDisconnect(swigCPtr, new global::System.Runtime.InteropServices.HandleRef(this, funcPtr));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        public bool Empty()
        {
            bool ret = Interop.FlattenView.IsRenderCompleteSignalEmpty(swigCPtr);
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public uint GetConnectionCount()
        {
            uint ret = Interop.FlattenView.RenderCompleteSignalConnectionCount(swigCPtr);
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
