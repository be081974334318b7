/*
 * Base style for sliders. It holds a track thickness that must be positive and a small
 * default/high-contrast URL pair type used by subclasses. Each build creates new Slider.Attributes
 * with focus-in and focus-out frame path lists, track colors chosen by contrast state, the thumb
 * size, the tooltip style and animation settings. Subclasses call this first and then add
 * direction and indicator settings.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class SliderStyle : Style
    {
        /// <summary>
        /// This backing field is written only through TrackThick, so it is always positive once the
        /// constructor finishes.
        /// </summary>
        private float trackthick;
        // The value of focusInFrameCount must be changed depending on 
        // the frame count of OSP asset.
        private static readonly int focusInFrameCount = 66;
        /// <summary>
        /// Each frame count sets the length of its path array and how many numbered frame files are
        /// referenced.
        /// </summary>
        private static readonly int focusOutFrameCount = 50;

        public float TrackThick
        {
            get
            {
                return trackthick;
            }
            set
            {
                // Zero or negative values are logged and then rejected with
                // ArgumentOutOfRangeException, and the field keeps its old value.
                if (value <= 0)
                {
                    TNLog.E("Set TrackThick value more than 0");
                    throw new ArgumentOutOfRangeException("Wrong value of TrackThick. It shoud be a positive value!");
                }
                else
                {
                    trackthick = value;
                }
            }
        }

        /// <summary>
        /// Holds two paths selected by a bool: true means high contrast and false means default. A
        /// slot that was never set returns null.
        /// </summary>
        public class ImageURL
        {
            string DefaultImageURL = null;
            string HighContrastImageURL = null;
            public string this[bool highcontrast]
            {
                set
                {
                    if (highcontrast)
                        HighContrastImageURL = value;
                    else
                        DefaultImageURL = value;
                }
                get { return highcontrast ? HighContrastImageURL : DefaultImageURL; }
            }
        }

        public SliderStyle()
        {
            // This goes through the validating setter, so the constructor throws if 3 *
            // UiScaleRate is not positive.
            TrackThick = 3 * Constants.UiScaleRate;
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = new Slider.Attributes();

            ctrlAttrs.FocusInImagePathList = new String[focusInFrameCount];
            ctrlAttrs.FocusOutImagePathList = new String[focusOutFrameCount];
            for (int i = 0; i < focusInFrameCount; i++)
            {
                // Frame names use a zero-padded two-digit index, giving 00 to 65 for focus in and
                // 00 to 49 for focus out.
                ctrlAttrs.FocusInImagePathList[i] = Style.GetResourcePath()
                    + "component/c_slider/focused/c_slider_white_focused_" + String.Format("{0:D2}", i) + ".png";
            }
            for (int i = 0; i < focusOutFrameCount; i++)
            {
                ctrlAttrs.FocusOutImagePathList[i] = Style.GetResourcePath()
                    + "component/c_slider/normal/c_slider_white_normal_" + String.Format("{0:D2}", i) + ".png";
            }

            // The background track color is the same in both contrast states. Only the slided and
            // loading colors change.
            ctrlAttrs.BgTrackColor = new Color(164 / 255.0f, 179 / 255.0f, 191 / 255.0f, 0.6f);
            
            if (!highContrastState)
            {
                ctrlAttrs.SlidedTrackColor = new Color(46 / 255.0f, 176 / 255.0f, 200 / 255.0f, 1.0f);
                ctrlAttrs.LoadingTrackColor = new Color(0 / 255.0f, 152 / 255.0f, 180 / 255.0f, 0.3f);
            }
            else
            {
                // In high contrast, the loading track uses the same color as the slided track at
                // 0.3 alpha.
                ctrlAttrs.SlidedTrackColor = new Color(248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 1.0f);
                ctrlAttrs.LoadingTrackColor = new Color(248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 0.3f);
            }

            // The thumb is 75 units square.
            ctrlAttrs.ThumbSize = new Size(75 * Constants.UiScaleRate, 75 * Constants.UiScaleRate, 0f);

            ctrlAttrs.enlargeState = enlargeState;
            ctrlAttrs.highContrastState = highContrastState;
            ctrlAttrs.tooltipStyle = "C_Tooltip_White";

            // Frames play at 60 per second, once, without looping.
            ctrlAttrs.animationFPS = 60;
            ctrlAttrs.animationLooping = false;

            ctrlAttrs.spaceBetweenThumbAndTooltip = 15 * Constants.UiScaleRate;

            // Copied on each build, so a new TrackThick applies the next time the attributes are
            // built.
            ctrlAttrs.TrackThick = TrackThick;
            return ctrlAttrs;
        }
    }
}
