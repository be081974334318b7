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
    /// The Dynamic shadow blurs the underlying view dynamically as the actors are being moved. 
    /// Hence, it reduces the Drawing performance.           
    /// </summary>
    /// <since_tizen> preview 
    /// </since_tizen>
    public class DynamicShadowView : ShadowView
    {
        /// <summary>
        /// Holds the raw native pointer used for the ShadowViewEx calls. The base class keeps its
        /// own upcast copy.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        private static readonly int defaultKernelSize = 5;
        private static readonly int defaultSigma = 1;
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public DynamicShadowView()
            : this(Interop.ShadowViewEx.New((int)Mode.Dynamic), true)
        {
            // The native New has already run by this point, so a failure inside it surfaces here
            // as a pending exception.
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
            // Color, offset and blur are all pushed before the native Activate so it starts from
            // current values. A null ShadeColor throws here, before any property is pushed.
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
        ///Releases all resources used by this <see cref="Tizen.TV.NUI.DynamicShadowView" />.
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
                    // Ownership is dropped before Delete so no later path frees the same native
                    // object again.
                    swigCMemOwn = false;
                    Interop.ShadowViewEx.Delete(swigCPtr);
                }
                // A zeroed handle makes a repeated Dispose skip the native release.
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
            // Call Base class Dispose().
            base.Dispose(type);
        }

        /// <summary>
        /// The base gets the upcast pointer, while this class keeps the raw one for ShadowViewEx
        /// calls.
        /// </summary>
        internal DynamicShadowView(global::System.IntPtr cPtr, bool cMemoryOwn) : base(Interop.ShadowViewEx.Upcast(cPtr), cMemoryOwn)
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
            // The default offset is non-null, so Angle and Distance apply only after ShadeOffset
            // is set to null.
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
            // BlurSize is clamped to 1..10, so the uint subtraction cannot wrap. The factor runs
            // from 1.0 at BlurSize 1 down to 0.1 at 10, and the default 5 gives 0.6.
            float factor = (11u - BlurSize) * 0.1f;
            PropertyMap blurMap = new PropertyMap();
            // Kernel size and sigma stay fixed at 5 and 1. Only the downsample scale follows
            // BlurSize.
            blurMap.Add("kernelSize", new PropertyValue(defaultKernelSize));
            blurMap.Add("sigma", new PropertyValue(defaultSigma));
            blurMap.Add("downsampleWidthScale", new PropertyValue(factor));
            blurMap.Add("downsampleHeightScale", new PropertyValue(factor));
            base.SetProperty(Property.Blur, new PropertyValue(blurMap));
        }
    }
}
