using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// SAFBackGroundView which set a view as preferences background
    /// </summary>
    public class SAFBackGroundView : View
    {
        /// <summary>
        /// May be null; every read in applyBGAttribute checks it first.
        /// </summary>
        BGParams bgParams;
        bool highContrastState = false;

        /// <summary>
        /// Construct a default SAFBackGroundView instance
        /// </summary>
        public SAFBackGroundView(BGParams BgParams)
        {
            SAFLogger.Log("11111111111111111");
            bgParams = BgParams;
            // Reads the current state before subscribing and applies it, so the first frame
            // already matches the accessibility setting.
            highContrastState = AccessibilityManager.Instance.HighContrast;
            // The handler is removed only on explicit disposal, so the singleton keeps a reference
            // to this view until then.
            AccessibilityManager.Instance.HighContrastChanged += OnHighContrastChanged;
            applyBGAttribute(highContrastState);
        }

        /// <summary>
        /// Background parameters
        /// </summary>
        /// <remarks>
        /// BgColor : this param is for background color, if not init, use default value
        /// HighContrastColor : this param is for background color in highcontrast mode, if it is  not init, use default value
        /// BgImage : this param is for background image, if not init, background image will be set invisuable
        /// </remarks>
        public class BGParams
        {
            Color bgColor = null;

            Color highContrastColor = null;

            /// <summary>
            /// The constructor's default of null overwrites this initial value. applyBGAttribute
            /// treats null and empty alike.
            /// </summary>
            string bgImage = "";

            /// <summary>
            /// Construct a BGParams instance
            /// </summary>
            /// <param name="BgColor">normal background color</param>
            /// <param name="HighContrastColor">highcontrast mode background color</param>
            /// <param name="BgImage">background image uri</param>
            public BGParams(Color BgColor = null, Color HighContrastColor = null, string BgImage = null)
            {
                bgColor = BgColor;
                highContrastColor = HighContrastColor;
                bgImage = BgImage;
            }

            /// <summary>
            /// normal background color
            /// </summary>
            public Color BackgroundColor
            {
                set
                {
                    bgColor = value;
                }
                get
                {
                    return bgColor;
                }
            }

            /// <summary>
            /// high contrast mode background color
            /// </summary>
            public Color HighContrastColor
            {
                set
                {
                    highContrastColor = value;
                }
                get
                {
                    return highContrastColor;
                }
            }

            /// <summary>
            /// background image uri
            /// </summary>
            public string BackgroundImage
            {
                set
                {
                    bgImage = value;
                }
                get
                {
                    return bgImage;
                }
            }
        }


        /// <summary>
        /// Dispose all view
        /// </summary>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("");
            if (this.disposed)
            {
                return;
            }

            // Only explicit disposal unsubscribes; on the finalizer path other managed objects may
            // already be gone.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                AccessibilityManager.Instance.HighContrastChanged -= OnHighContrastChanged;
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            // Call base class Dispose().
            base.Dispose(type);
        }


        /// <summary>
        /// Re-reads the setting instead of relying on the event arguments.
        /// </summary>
        private void OnHighContrastChanged(object sender, EventArgs e)
        {

            SAFLogger.Log("");
            highContrastState = AccessibilityManager.Instance.HighContrast;
            applyBGAttribute(highContrastState);
        }

        private void applyBGAttribute(bool highContrastState = false)
        {
            SAFLogger.Log("hicontrast state = " + highContrastState.ToString());

            // In high contrast the image and colour are cleared first, then a solid colour is set.
            // The fallback is opaque black (0, 0, 0, 1).
            if (highContrastState)
            {
                // make it transparent
                ClearBackground();
                if (bgParams != null && bgParams.HighContrastColor != null)
                {
                    SAFLogger.Log("");
                    BackgroundColor = bgParams.HighContrastColor;
                }
                else
                {
                    BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                }
            }
            else
            {
                //because bg color and bg image can show together, update bgColor and bgImage separately
                if (bgParams != null && bgParams.BackgroundColor != null)
                {

                    BackgroundColor = bgParams.BackgroundColor;
                }
                else
                {
                    SAFLogger.Log("background color is not set");
                    // make it transparent
                    ClearBackground();
                }

                // An empty string counts as no image, so none is set.
                if (bgParams != null && bgParams.BackgroundImage != null
                    && bgParams.BackgroundImage.Length > 0)
                {
                    BackgroundImage = bgParams.BackgroundImage;
                }
                else
                {
                    SAFLogger.Log("background image is not set");
                }
            }
        }

    }
}
