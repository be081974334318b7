/*
 * Maps a progress bar style name to colours, an optional buffering animation and a loading image.
 * Each result starts horizontal, with a shared track colour and a 0.2 disabled opacity. The switch
 * then sets ProgressBar.Style and the progress colour. The plain and buffering variants, both
 * white and black, also set a buffer colour and follow high-contrast mode. The recording and
 * time-shift variants set only a progress colour, the same in both modes. An unknown name returns
 * null.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;

namespace Tizen.TV.NUI
{
    internal class ProgressBarStyle : Style
    {
        private static ProgressBarStyle instance = null;
        public static ProgressBarStyle Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new ProgressBarStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain this style.
        /// </summary>
        private ProgressBarStyle()
        {
        }

        internal override Control.Attributes GetAttr( string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState )
        {
            // The direction is fixed to horizontal here, and no case below changes it.
            ProgressBar.Attributes attributes = new ProgressBar.Attributes { Direction = ProgressBar.DirectionType.Horizontal };
            TNLog.I( "style = " + style + ", highContrastState = " + highContrastState + ", enlargeEnabled = " + enlargeState );

            // Each channel is written as a 0–255 value and divided by 255.0f to give the 0..1
            // float Color takes. The track alpha is 0.6, and the track colour is the same for
            // every style.
            attributes.TrackColor = new Color( 0xA4 / 255.0f, 0xB3 / 255.0f, 0xBF / 255.0f, 0.6f );
            attributes.DisabledOpacity = 0.2f;

            switch (style)
            {
                case "C_ProgressBar_White":
                    {
                        attributes.style = ProgressBar.Style.White;
                        // In normal mode the buffer colour differs from the progress colour in
                        // RGB. In high contrast both share one RGB, with the buffer at alpha 0.3.
                        if( !highContrastState )
                        {
                            attributes.ProgressColor = new Color( 46 / 255.0f, 176 / 255.0f, 200 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 0 / 255.0f, 152 / 255.0f, 180 / 255.0f, 0.3f );
                        }
                        else
                        {
                            attributes.ProgressColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 0.3f );
                        }
                        break;
                    }
                case "C_ProgressBar_WhiteBuffering":
                    {
                        attributes.style = ProgressBar.Style.WhiteBuffering;
                        // Part2Duration evaluates to 2050 * 8 = 16400. Opacity runs between 0 and
                        // 1, with an x offset of 1127.4.
                        attributes.AnimationAttrs = new ProgressBar.AnimationAttributes { Part1Duration = 167, Part2Duration = 2050 * 8, OffsetX = 1127.4f, OpacityMin = 0.0f, OpacityMax = 1.0f };
                        if( !highContrastState )
                        {
                            attributes.ProgressColor = new Color( 46 / 255.0f, 176 / 255.0f, 200 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 0 / 255.0f, 152 / 255.0f, 180 / 255.0f, 0.3f );
                            // The loading image path switches with high-contrast mode, along with
                            // the colours.
                            attributes.LoadingImageURL = GetResourcePath() + "component/c_progressbar/c_progressbar_white_buffering.png";
                        }
                        else
                        {
                            attributes.ProgressColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 0.3f );
                            attributes.LoadingImageURL = GetResourcePath() + "component/c_progressbar/c_progressbar_highcontrast_buffering.png";
                        }
                        break;
                    }
                case "C_ProgressBar_WhiteRecording":
                    {
                        attributes.style = ProgressBar.Style.WhiteRecording;
                        // No BufferColor or loading image is set, and highContrastState is not
                        // consulted.
                        attributes.ProgressColor = new Color( 241 / 255.0f, 61 / 255.0f, 61 / 255.0f, 1.0f );
                        break;
                    }
                case "C_ProgressBar_WhiteTimeShift":
                    {
                        attributes.style = ProgressBar.Style.WhiteTimeShift;
                        attributes.ProgressColor = new Color( 78 / 255.0f, 197 / 255.0f, 66 / 255.0f, 1.0f );
                        break;
                    }
                case "C_ProgressBar_Black":
                    {
                        attributes.style = ProgressBar.Style.Black;
                        // In normal mode, progress is 1.0 in every channel and the buffer is the
                        // same colour at alpha 0.3.
                        if( !highContrastState )
                        {
                            attributes.ProgressColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
                            attributes.BufferColor = new Color( 1.0f, 1.0f, 1.0f, 0.3f );
                        }
                        else
                        {
                            attributes.ProgressColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 0.3f );
                        }
                        break;
                    }
                case "C_ProgressBar_BlackBuffering":
                    {
                        attributes.style = ProgressBar.Style.BlackBuffering;
                        // Same animation values as the white buffering style.
                        attributes.AnimationAttrs = new ProgressBar.AnimationAttributes { Part1Duration = 167, Part2Duration = 2050 * 8, OffsetX = 1127.4f, OpacityMin = 0.0f, OpacityMax = 1.0f };
                        if( !highContrastState )
                        {
                            attributes.ProgressColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
                            attributes.BufferColor = new Color( 1.0f, 1.0f, 1.0f, 0.3f );
                            // In normal mode the black buffering style reuses the white buffering
                            // image.
                            attributes.LoadingImageURL = GetResourcePath() + "component/c_progressbar/c_progressbar_white_buffering.png";
                        }
                        else
                        {
                            attributes.ProgressColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 1.0f );
                            attributes.BufferColor = new Color( 248 / 255.0f, 252 / 255.0f, 2 / 255.0f, 0.3f );
                            attributes.LoadingImageURL = GetResourcePath() + "component/c_progressbar/c_progressbar_highcontrast_buffering.png";
                        }
                        break;
                    }
                case "C_ProgressBar_BlackRecording":
                    {
                        attributes.style = ProgressBar.Style.BlackRecording;
                        // As with the white recording style, only the progress colour is set,
                        // identical in both contrast modes.
                        attributes.ProgressColor = new Color( 241 / 255.0f, 61 / 255.0f, 61 / 255.0f, 1.0f );
                        break;
                    }
                case "C_ProgressBar_BlackTimeShift":
                    {
                        attributes.style = ProgressBar.Style.BlackTimeShift;
                        attributes.ProgressColor = new Color( 78 / 255.0f, 197 / 255.0f, 66 / 255.0f, 1.0f );
                        break;
                    }
                default:
                    {
                        // Unknown names return null, even though the track colour and disabled
                        // opacity were already set.
                        return null;
                    }
            }
            return attributes;
        }
    }
}
