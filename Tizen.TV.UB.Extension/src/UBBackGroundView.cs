/*
 * Keeps a view's normal background color and image and swaps them for a solid color when the
 * device reports a HighContrast change. The public setters save the normal values in private
 * fields. The constructor subscribes to the DeviceInfo singleton's change event.
 * HighContrastChanged then applies either the override color, a color chosen by the type string,
 * or the saved values.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.UB.Extension
{
    /// The View is high contrast and background color, background image supported.
    /// When high contrast mode is turned on, the view will become "black" or "dark grey".
    /// If don't want the default color, set it by HighContrastColor, e.g., Color.Red, new Color(1.0f, 0.3f, .4f, 1.0f)
    /// <since_tizen> 7 </since_tizen>
    public class UBBackGroundView : View
    {
        /// <summary>
        /// Hides the inherited property so that each assignment is also kept in bgColor, which
        /// HighContrastChanged restores when high contrast is turned off.
        /// </summary>
        public new Color BackgroundColor
        {
            get => base.BackgroundColor;
            set
            {
                bgColor = value;
                base.BackgroundColor = value;
            }
        }
        /// <summary>
        /// Sets or gets the HighContrastColor property
        /// </summary>
        /// <since_tizen>7</since_tizen>
        public  Color HighContrastColor
        {
            get => highContrastColor;
            set => highContrastColor = value;
        }
        /// <summary>
        /// Same pattern as BackgroundColor: the path is kept in bgImage so it can be applied again
        /// after high contrast ends.
        /// </summary>
        public new string BackgroundImage
        {
            get => base.BackgroundImage;
            set
            {
                bgImage = value;
                base.BackgroundImage = value;
            }
        }

        private string bgType = "";
        /// <summary>
        /// White is what the view returns to after high contrast if BackgroundColor was never
        /// assigned.
        /// </summary>
        private Color bgColor = Color.White;
        /// <summary>
        /// Null means no override, so HighContrastChanged picks a color from bgType instead.
        /// </summary>
        private Color highContrastColor = null;
        private string bgImage = "";
        /// <summary>
        /// constructor
        /// </summary>
        public UBBackGroundView(string highContrastType = "black")
        {
            bgType = highContrastType;
            // The DeviceInfo singleton holds a reference to this handler until one of the Dispose
            // overloads removes it.
            DeviceInfo.Instance.DeviceChangeEvent += OnDeviceChangeEvent;
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            DeviceInfo.Instance.DeviceChangeEvent -= OnDeviceChangeEvent;
            base.Dispose();
        }

        protected override void Dispose(DisposeTypes type)
        {
            DeviceInfo.Instance.DeviceChangeEvent -= OnDeviceChangeEvent;
            base.Dispose(type);
        }

        public void HighContrastChanged(bool bHighContrast)
        {
            if (bHighContrast)
            {
                ClearBackground();

                if (highContrastColor != null)
                {
                    base.BackgroundColor = highContrastColor;
                }
                else
                {
                    // Only "grey" gives dark grey (0.2, 0.2, 0.2). "black" and any other string
                    // both fall to opaque black.
                    switch (bgType)
                    {
                        case "grey":
                            base.BackgroundColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
                            break;
                        case "black":
                            base.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                            break;
                        default:
                            base.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                            break;
                    }
                }
            }
            else
            {
                base.BackgroundColor = bgColor;

                // A null or empty saved image is skipped, so a view that never had an image gets
                // back only its color.
                if (!string.IsNullOrEmpty(bgImage))
                {
                    base.BackgroundImage = bgImage;
                }
            }
        }

        private void OnDeviceChangeEvent(string key, object value)
        {
            UBFLogger.F("key = " + key + ",value = " + value);
            switch (key)
            {
                case "HighContrast":
                    // For this key the value must be a boxed bool; any other type makes the cast
                    // throw.
                    bool bHigh = (bool)value;
                    HighContrastChanged(bHigh);
                    break;
                default:
                    break;
            }
        }
    }
}
