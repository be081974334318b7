/*
 * Wraps a native display-area update signal of a video canvas view, holding its pointer in a
 * HandleRef. Managed delegates are connected to and disconnected from the signal by their function
 * pointers. Disposal follows the same pattern as NUIDisposable: the finalizer only adds the object
 * to DisposeQueue, and Dispose(DisposeTypes) deletes the native object only if this wrapper owns
 * its memory.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class VideoCanvasViewSignal : IDisposable
    {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        protected bool swigCMemOwn;
        private bool isDisposeQueued = false;
        protected bool disposed = false;

        internal VideoCanvasViewSignal(global::System.IntPtr cPtr, bool cMemoryOwn)
        {
            // cMemoryOwn decides whether Dispose deletes the native signal or only drops the
            // pointer.
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(VideoCanvasViewSignal obj)
        {
            // A null wrapper maps to a zero handle, so interop calls can take null.
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        ~VideoCanvasViewSignal()
        {
            if (!isDisposeQueued)
            {
                isDisposeQueued = true;
                DisposeQueue.Instance.Add(this);
            }
        }

        public void Dispose()
        {
            if (!Window.IsInstalled())
            {
                throw new InvalidOperationException("This API called from separate thread. This API must be called from MainThread.");
            }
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

        /// <summary>
        /// Runs for both Implicit and Explicit disposal. The ownership flag is cleared before the
        /// delete, and the pointer is then reset to zero, so the native object is deleted at most
        /// once.
        /// </summary>
        protected virtual void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Release your own unmanaged resources here.
            // You should not access any managed member here except static instance.
            // because the execution order of Finalizes is non-deterministic. 

            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                    global::Tizen.TV.NUI.Interop.VideoCanvasView.VideoCanvasViewSignalTypeDelete(swigCPtr);
                }
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }

            disposed = true;
        }

        public void Connect(global::System.Delegate func)
        {
            // GetFunctionPointerForDelegate does not keep the delegate alive; the caller must keep
            // func referenced for as long as it stays connected.
            global::System.IntPtr funcPtr = global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
            global::Tizen.TV.NUI.Interop.VideoCanvasView.VideoCanvasViewUpdateDisplayAreaSignalConnect(swigCPtr, new global::System.Runtime.InteropServices.HandleRef(this, funcPtr));
            // Rethrows, as a managed exception, any error that the native side recorded during the
            // call.
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Disconnect(global::System.Delegate func)
        {
            // The pointer is built the same way as in Connect, so the same delegate instance that
            // was connected should be passed here.
            global::System.IntPtr funcPtr = global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
            global::Tizen.TV.NUI.Interop.VideoCanvasView.VideoCanvasViewUpdateDisplayAreaSignalDisconnect(swigCPtr, new global::System.Runtime.InteropServices.HandleRef(this, funcPtr));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

    }
}
