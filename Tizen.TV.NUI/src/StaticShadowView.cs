using System;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.System;
using Log = Tizen.Log;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This class represents the Blur and directional Shadow Image UI Control for display for NUI application.
    /// The Static shadow will blur only once. After that, the shadow will be cached in memory(Texture) 
    /// and reused as long as the underlying view does not change.
    /// </summary>
    /// <since_tizen> preview 
    /// </since_tizen>
    public class StaticShadowView : ShadowView
    {
        /// <summary>
        /// Raw native pointer for ShadowViewEx calls. The base class holds a separate upcast copy.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public StaticShadowView()
            : this(Interop.ShadowViewEx.New((int)Mode.Static), true)
        {
            // The native New ran before this body, so any failure there is raised here.
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending)
            {
                throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// Called when a show() method is called
        /// After calling this method, the shadow will get activated
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public override void Activate()
        {
            // Properties are pushed before the native Activate, and a null ShadeColor throws
            // before any of them is set.
            SetColor();
            SetOffset();
            SetBlur();
            Interop.ShadowViewEx.Activate(swigCPtr);
        }

        /// <summary>
        /// Called when a hide() method is called 
        /// After calling this method, the shadow will get deactivated
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public override void Deactivate()
        {
            Interop.ShadowViewEx.Deactivate(swigCPtr);
        }

        /// <summary>
        ///Releases all resources used by this <see cref="Tizen.TV.NUI.StaticShadowView" />.
        /// </summary>
        /// <param name="type">The Dispose type.</param>
        /// <since_tizen> preview 
        /// </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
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
            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.
            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                if (swigCMemOwn)
                {
                    // Ownership is cleared before Delete so the native object is freed at most
                    // once.
                    swigCMemOwn = false;
                    Interop.ShadowViewEx.Delete(swigCPtr);
                }
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
            // Call Base class Dispose().
            base.Dispose(type);
        }

        /// <summary>
        /// The base receives the upcast pointer and this class keeps the raw one.
        /// </summary>
        internal StaticShadowView(global::System.IntPtr cPtr, bool cMemoryOwn) : base(Interop.ShadowViewEx.Upcast(cPtr), cMemoryOwn)
        {
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        private void SetColor()
        {
            if (ShadeColor == null)
            {
                throw new ArgumentNullException("ShadowColor should not be null!!!");
            }
            else
            {
                base.SetProperty(Property.Color, new PropertyValue(ShadeColor));
            }
        }

        private void SetOffset()
        {
            // With the non-null default offset, this branch runs only after ShadeOffset is set to
            // null.
            if (ShadeOffset == null)
            {
                base.SetProperty(Property.Offset, new PropertyValue(GetOffset(Angle, Distance)));
            }
            else
            {
                base.SetProperty(Property.Offset, new PropertyValue(ShadeOffset));
            }
        }

        private void SetBlur()
        {
            // Static mode sends BlurSize (1..10) directly as the spread, with no downsample map.
            // For example, 5 is sent as 5.0.
            base.SetProperty(Property.Spread, new PropertyValue((float)BlurSize));
        }
    }
}
