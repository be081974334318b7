/*
 * Wraps a native completion signal of a vector animation view and lets managed delegates be
 * attached to it or detached from it as function pointers. Unlike the frame signal, it stores
 * neither the delegate nor a view handle. Only the caller's own reference keeps a connected
 * delegate reachable, and Dispose just zeroes the handle without detaching anything.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI 
{
    internal class VgCompleteSignal : NUIDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        internal VgCompleteSignal(IntPtr cPtr, bool cMemoryOwn) 
        {
            Log.Error("TV.NUI", $"VgCompleteSignal()");
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(VgCompleteSignal obj)
        {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if(disposed)
            {
                return;
            }

            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                }
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef((object)null, global::System.IntPtr.Zero);
            }
            disposed = true;
        }

        public void Connect(Delegate func)
        {
            Log.Error("TV.NUI", $"Connect()");
            // Each call registers a new pointer without detaching earlier ones; native errors
            // surface through the pending-exception check after the call.
            IntPtr anotherFunctionPointer = Marshal.GetFunctionPointerForDelegate(func);
            Interop.VectorAnimationView.VgCompleteSignalConnect(swigCPtr, new HandleRef(this, anotherFunctionPointer));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Disconnect(Delegate func)
        {
            // There is no disposed check here, so after Dispose the call goes out with the zeroed
            // handle.
            IntPtr anotherFunctionPointer = Marshal.GetFunctionPointerForDelegate(func);
            Interop.VectorAnimationView.VgCompleteSignalDisconnect(swigCPtr, new HandleRef(this, anotherFunctionPointer));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }
    }
}
