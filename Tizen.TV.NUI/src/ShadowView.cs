using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.System;
using Log = Tizen.Log;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This class represents the Blur and directional Shadow Image UI Control for display for NUI application.
    /// The Shadow is divided into two ways. One is static type shadow, and the other is dynamic type shadow.
    /// Static shadow does not blur the underlying view as the actors are being moved, 
    /// hence the drawing performance will be better than its dynamic counterpart. 
    /// The Dynamic shadow blurs the underlying view dynamically as the actors are being moved. 
    /// Hence, it reduces the Drawing performance.           
    /// </summary>
    /// <since_tizen> 8 
    /// </since_tizen>
    public abstract class ShadowView : View
    {
        /// <summary>
        /// These values are passed to the native New to choose the shadow kind, so they must match
        /// what the native side expects.
        /// </summary>
        internal enum Mode { Static = 0, Dynamic = 2 }
        /// <summary>
        /// Native property indices, fetched once when this type is first used.
        /// </summary>
        internal class Property
        {
            internal static readonly int Color = Interop.ShadowViewEx.Property_COLOR_get();
            internal static readonly int Spread = Interop.ShadowViewEx.Property_SPREAD_get();
            internal static readonly int Offset = Interop.ShadowViewEx.Property_OFFSET_get();
            internal static readonly int Blur = Interop.ShadowViewEx.Property_BLUR_get(); 
        }

        private int angle = 0;
        private uint distance = 0;
        /// <summary>
        /// The default shade is black at 30% alpha.
        /// </summary>
        private Color color = new Color(0.0f, 0.0f, 0.0f, 0.3f);
        private uint blurSize = 5;
        /// <summary>
        /// Because this default is non-null, Angle and Distance take effect only once ShadeOffset
        /// is set to null.
        /// </summary>
        private Vector2 offset = new Vector2(12.0f, 7.0f);
        /// <summary>
        /// Inclusive bounds enforced by the BlurSize setter. The blur factor in the dynamic view
        /// relies on the upper bound staying at 10.
        /// </summary>
        private static readonly uint minBlurSize = 1;
        private static readonly uint maxBlurSize = 10;
        /// <summary>
        /// Holds the upcast pointer. This class never deletes it; the derived classes own the
        /// native object.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;

        /// <summary>
        /// Called when a show() method is called
        /// After calling this method, the shadow will get activated
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public abstract void Activate();

        /// <summary>
        /// Called when a hide() method is called 
        /// After calling this method, the shadow will get deactivated
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public abstract void Deactivate();

        /// <summary>
        /// Shade color.
        /// If not set, the shadow color is applied with default value.
        /// </summary>
        /// <since_tizen> 5 
        /// </since_tizen>
        [Obsolete("Please do not use! This will be deprecated!"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color Color
        {
            // This property shares its field with ShadeColor, so both always read and write the
            // same value.
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        /// <summary>
        /// Shade color.
        /// If not set, the shadow color is applied with default value.
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public Color ShadeColor
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        /// <summary>
        /// Shade angle.
        /// The shadow angle will be ignored when shade offset is set.
        /// </summary>
        /// <since_tizen> 5 
        /// </since_tizen>
        [Obsolete("Please do not use! This will be deprecated!"), EditorBrowsable(EditorBrowsableState.Never)]
        public int Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        /// <summary>
        /// Shade distance.
        /// The shadow distance will be ignored when shade offset is set.
        /// </summary>
        /// <since_tizen> 5 
        /// </since_tizen>
        [Obsolete("Please do not use! This will be deprecated!"), EditorBrowsable(EditorBrowsableState.Never)]
        public uint Distance
        {
            get
            {
                return distance;
            }
            set
            {
                distance = value;
            }
        }

        /// <summary>
        /// Blur level.
        /// The blur level affects the shadow edge size.
        /// 1 : thin and clear shadow 3 : middle 5 : thick and shadow
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public uint BlurSize
        {
            get
            {
                return blurSize;
            }
            set
            {
                // Out-of-range values are logged and clamped rather than rejected: 0 becomes 1,
                // and 15 becomes 10.
                blurSize = value;
                if (blurSize < minBlurSize)
                {
                    Log.Error("TV.NUI", "BlurSize range is from " + minBlurSize + " to " + maxBlurSize);
                    blurSize = minBlurSize;
                }
                if (blurSize > maxBlurSize)
                {
                    Log.Error("TV.NUI", "BlurSize range is from " + minBlurSize + " to " + maxBlurSize);
                    blurSize = maxBlurSize;
                }
            }
        }

        /// <summary>
        /// Shade offset.
        /// The shadow offset will affect the shadow angle and distance.
        /// </summary>
        /// <since_tizen> preview 
        /// </since_tizen>
        public Vector2 ShadeOffset
        {
            get
            {
                return offset;
            }
            set
            {
                // Setting null here makes Activate derive the offset from Angle and Distance
                // instead.
                offset = value;
            }
        }

        /// <summary>
        ///Releases all resources used by this <see cref="Tizen.TV.NUI.ShadowView" />.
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
                // Derived classes delete the native object and clear this flag before calling
                // here, so only the flag and handle are reset.
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                }
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
            // Call Base class Dispose().
            base.Dispose(type);
        }

        /// <summary>
        /// Turns an angle in degrees and a distance into a whole-pixel offset, with x =
        /// sin(angle)*distance and y = -cos(angle)*distance. For distance 10, angle 0 gives (0,
        /// -10), angle 90 gives (10, 0) and angle 180 gives (0, 10).
        /// </summary>
        internal Vector2 GetOffset(int angle, uint distance)
        {
            int offsetAngle = angle - 90;
            double tta = (double)offsetAngle / (180.0 / Math.PI);
            double ttaX = Math.Cos(tta) * distance;
            double ttaY = -1 * Math.Sin(tta) * distance;
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, so 2.5
            // becomes 2 and 3.5 becomes 4.
            int resultX = Convert.ToInt32(ttaX);
            int resultY = Convert.ToInt32(ttaY);
            int x0 = resultX;
            // This negation cancels the one in ttaY, leaving y0 as the rounded sine term.
            int y0 = -resultY;
            return new Vector2(x0, y0);
        }

        internal ShadowView(global::System.IntPtr cPtr, bool cMemoryOwn) : base(Interop.ShadowViewEx.Upcast(cPtr), cMemoryOwn)
        {
            // Runs for both shadow kinds before any handle is stored.
            SecurityUtil.CheckPlatFormPrivileges();
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
    }
}
