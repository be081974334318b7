/*
 * Wraps a native frame signal of a vector animation view so that a managed delegate can be
 * attached as its callback. Connect turns the delegate into a function pointer, registers it
 * through both the view handle and the signal handle, and keeps the delegate in GetFrame.
 * Disconnect unregisters it and clears that field. At most one delegate is held: connecting again
 * first detaches the stored one, and Dispose detaches it before zeroing the signal handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI 
{
    internal class VGFrameSignal : NUIDisposable
    {
        private HandleRef swigCPtr;
        private HandleRef swigCPtrVgView;
        protected bool swigCMemOwn;
        /// <summary>
        /// This is the wrapper's only reference to the connected delegate; null means nothing is
        /// connected, and Disconnect then returns without doing anything.
        /// </summary>
        private Delegate GetFrame = null;

        internal VGFrameSignal(HandleRef vgHandle, IntPtr cPtr, bool cMemoryOwn) 
        {
            Log.Error("TV.NUI", $"VGFrameSignal()");
            swigCPtrVgView = vgHandle;
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(VGFrameSignal obj)
        {
            return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if(disposed)
            {
                return;
            }

            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                // This runs before disposed is set and before swigCPtr is zeroed, because
                // Disconnect returns early once disposed is true and needs the live handle.
                Disconnect(GetFrame);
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
            if (GetFrame != null)
            {
                Disconnect(GetFrame);
            }
            IntPtr anotherFunctionPointer = Marshal.GetFunctionPointerForDelegate(func);
            Interop.VectorAnimationView.VgFrameSignalConnect(swigCPtrVgView, swigCPtr, new HandleRef(this, anotherFunctionPointer));
            GetFrame = func;
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Disconnect(Delegate func)
        {
            Log.Error("TV.NUI", $"Disconnect");
            if(disposed || GetFrame == null)
                return;
            IntPtr anotherFunctionPointer = Marshal.GetFunctionPointerForDelegate(func);
            Interop.VectorAnimationView.VgFrameSignalDisconnect(swigCPtrVgView, swigCPtr, new HandleRef(this, anotherFunctionPointer));
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            // The field is cleared only after the pending-exception check, so a failed native
            // disconnect leaves the delegate recorded.
            GetFrame = null;
        }
    }
}
