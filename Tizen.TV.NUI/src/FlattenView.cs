using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// FlattenView class.  
    /// </summary>
    /// <remarks> FlattenView is control that views a Second class as a whole when a Second class object is overlapped depth-wise and displayed. </remarks>
    /// <since_tizen> 3 </since_tizen>
    public class FlattenView : View
    {
        /// <summary>
        /// Keeps the raw FlattenView pointer for its own interop calls, while the base class
        /// receives the upcast View pointer.
        /// </summary>
        private HandleRef swigCPtr;
        internal FlattenView(global::System.IntPtr cPtr, bool cMemoryOwn) : base(Interop.FlattenView.Upcast(cPtr), cMemoryOwn)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Null gives a zero handle, so native calls get an empty pointer instead of a null
        /// reference.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(FlattenView obj)
        {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Create a FlattenView object.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public FlattenView() : this(Interop.FlattenView.New(), true)
        {
        }

        /// <summary>
        /// Dispose function of FlattenView.
        /// </summary>
        /// <param name="type">Dispose type.</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Repeated Dispose calls return early, so the native object is not deleted twice.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
            }

            // The signal belongs to the native object, so the callback is disconnected before that
            // object is deleted below.
            if (renderCompleteCallBack != null)
            {
                RenderCompleteSignal().Disconnect(renderCompleteCallBack);
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                // Deletes only when this wrapper owns the native memory. The flag is cleared first
                // so a second call cannot delete again.
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                    Interop.FlattenView.Delete(swigCPtr);
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Activate renderer.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public void Activate()
        {
            Interop.FlattenView.Activate(swigCPtr);
        }

        /// <summary>
        ///  Deactivate renderer.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public void Deactivate()
        {
            Interop.FlattenView.Deactivate(swigCPtr);
        }

        /// <summary>
        /// Add a renderer to FlattenView.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <returns> It is added in the render array and it's the index number value </returns>
        /// <since_tizen> 3 </since_tizen>
        public uint AddRenderer(Renderer renderer)
        {
            uint ret = Interop.FlattenView.AddRenderer(swigCPtr, Renderer.getCPtr(renderer));
            // The interop layer records native errors as pending, and they are rethrown here as
            // managed exceptions.
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        internal uint GetRendererCount()
        {
            uint ret = Interop.FlattenView.GetRendererCount(swigCPtr);
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Returns the number of renderer. 
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint RendererCount
        {
            get
            {
                return GetRendererCount();
            }
        }

        /// <summary>
        /// Returns the renderer at the index position.
        /// </summary>
        /// <param name="index">The index number</param>
        /// <since_tizen> 3 </since_tizen>
        public Renderer GetRendererAt(uint index)
        {
            global::System.IntPtr cPtr = Interop.FlattenView.GetRendererAt(swigCPtr, index);
            global::System.Runtime.InteropServices.HandleRef temp = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
            // Looks up the managed wrapper already registered for this native renderer. The as
            // cast yields null if that object is not a Renderer.
            Renderer ret = Registry.GetManagedBaseHandleFromNativePtr(temp.Handle) as Renderer;
            // Releases the temporary handle returned by the native call. The returned object is
            // the registered wrapper, not a new one.
            NDalicPINVOKE.delete_BaseHandle(temp);
            temp = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Remove a renderer to FlattenView.
        /// </summary>
        /// <param name="index">The index number</param>
        /// <since_tizen> 3 </since_tizen>
        public void RemoveRenderer(uint index)
        {
            Interop.FlattenView.RemoveRenderer(swigCPtr, index);
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Remove a renderer to FlattenView.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <since_tizen> 3 </since_tizen>
        public void RemoveRenderer(Renderer renderer)
        {
            Interop.FlattenView.RemoveRenderer(swigCPtr, Renderer.getCPtr(renderer));
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        private EventHandler RenderCompleteEventHandler;

        /// <summary>
        /// The event is sent after a rendering of item.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public event EventHandler RenderComplete
        {
            add
            {
                // Only the first subscriber connects the native signal. Later ones just join the
                // managed delegate, so native code keeps one connection.
                if (RenderCompleteEventHandler == null)
                {
                    // The delegate is kept in a field so the garbage collector cannot collect it
                    // while native code holds its function pointer.
                    renderCompleteCallBack = OnRenderComplete;
                    RenderCompleteSignal().Connect(renderCompleteCallBack);
                    Tizen.Log.Error("TV.NUI", "RenderComplete Handler Count Add " + RenderCompleteSignal().GetConnectionCount());
                }

                RenderCompleteEventHandler += value;
            }

            remove
            {
                RenderCompleteEventHandler -= value;
                // Disconnects once the last subscriber is gone. The Empty check avoids
                // disconnecting a signal that has no connections.
                if (RenderCompleteEventHandler == null && RenderCompleteSignal().Empty() == false)
                {
                    RenderCompleteSignal().Disconnect(renderCompleteCallBack);
                }
            }
        }

        // Callback for FlattenView RenderComplete
        private void OnRenderComplete(global::System.IntPtr view)
        {
            // Handlers receive null event args, and the native view pointer is ignored.
            RenderCompleteEventHandler?.Invoke(this, null);
        }

        internal FlattenViewRenderCompleteSignal RenderCompleteSignal()
        {
            // Each call wraps the same native signal in a new, non-owning wrapper.
            FlattenViewRenderCompleteSignal ret = new FlattenViewRenderCompleteSignal(Interop.FlattenView.FlattenViewRenderCompleteSignal(swigCPtr), false);
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// The native signal invokes this delegate using the Cdecl calling convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void RenderCompleteCallbackType(global::System.IntPtr view);

        private RenderCompleteCallbackType renderCompleteCallBack;
    }
}
