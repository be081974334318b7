/*
 * Shared look-and-feel helpers for the notification UI. SetFontStyle maps a FontStyle to a font,
 * point size and text color, then lets the system's high-contrast and enlarge settings override
 * them. It finishes by anchoring the label, through SetUIDirection, to the top corner that matches
 * the reading direction. GetAlphaFunction turns an AnimationStyle into a cubic Bézier easing curve
 * used by the component animations. GetMaskView creates a named dimming view that RemoveMaskView
 * later finds by that name and releases, and GetTimestampString formats stored ticks as a time for
 * today or as a date otherwise.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Utility;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// TV NotificationApp Style class.
    /// </summary>
    public static class Style
    {
        /// <summary>
        /// Font : OnScreenUI 400 (Default)
        /// </summary>
        public const string FONT_ONSCREENUI_400 = "QuavilorOneUI_400";
        /// <summary>
        /// Font : OnScreenUI 600
        /// </summary>
        public const string FONT_ONSCREENUI_600 = "QuavilorOneUI_600";

        /// <summary>
        /// Set the style for TextLabel
        /// </summary>
        /// <param name="ret">Target TextLabel</param>
        /// <param name="style">Style to be set</param>
        public static void SetFontStyle(this TextLabel ret, FontStyle style)
        {
            // Each case sets family, size and color; a style with no case keeps the label's
            // current values but still gets the overrides below.
            switch (style)
            {
                case FontStyle.R_BLACKTEXT_BODY1:
                    ret.FontFamily = FONT_ONSCREENUI_400;
                    ret.PointSize = 30;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 1.00f);
                    break;
                case FontStyle.R_BLACKTEXT_BODY2:
                    ret.FontFamily = FONT_ONSCREENUI_400;
                    ret.PointSize = 24;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 0.9f);
                    break;
                case FontStyle.R_BLACKTEXT_BODY2_NORMAL:
                    ret.FontFamily = FONT_ONSCREENUI_400;
                    ret.PointSize = 24;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 0.9f);
                    break;
                case FontStyle.R_BLACKTEXT_BODY3:
                    ret.FontFamily = FONT_ONSCREENUI_600;
                    ret.PointSize = 24;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 0.9f);
                    break;
                case FontStyle.R_BLACKTEXT_CAPTION:
                    ret.FontFamily = FONT_ONSCREENUI_400;
                    ret.PointSize = 20;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 0.8f);
                    break;
                case FontStyle.R_BLACKTEXT_TITLE2:
                    ret.FontFamily = FONT_ONSCREENUI_600;
                    ret.PointSize = 30;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 1.00f);
                    break;
                case FontStyle.R_BLACKTEXT_TITLE2_FOCUSED:
                    ret.FontFamily = FONT_ONSCREENUI_600;
                    ret.PointSize = 30;
                    ret.TextColor = new Color(0.00f, 0.00f, 0.00f, 1.00f);
                    break;
                case FontStyle.R_BLACKTEXT_CALLOUT1:
                    ret.FontFamily = FONT_ONSCREENUI_600;
                    ret.PointSize = 26;
                    ret.TextColor = new Color(0.14f, 0.14f, 0.14f, 1.00f);
                    break;
                case FontStyle.R_WHITETEXT_CALLOUT1:
                    ret.FontFamily = FONT_ONSCREENUI_600;
                    ret.PointSize = 26;
                    ret.TextColor = Color.White;
                    break;
                default:
                    break;
            }

            // Checked after the switch so high contrast wins over every style color, e.g. the grey
            // R_BLACKTEXT_CALLOUT1 text becomes white.
            if (SystemConfig.IsHighContrast == true)
            {
                ret.TextColor = Color.White;
            }

            // Scales whatever size is already set, so 26 points becomes 31.2 and 30 becomes 36.
            if (SystemConfig.IsEnlarge == true)
            {
                ret.PointSize *= 1.2f;
            }

            // Runs last and replaces any pivot and origin set earlier, so callers that need other
            // anchoring must set it after this call.
            SetUIDirection(ret);

        }

        /// <summary>
        /// Set the position and alignment for View depend on UI direction
        /// </summary>
        /// <param name="ret"> instance of View </param>
        public static void SetUIDirection(View ret)
        {
            // Needed so that Position places the view by the pivot chosen below rather than by its
            // default anchor.
            ret.PositionUsesPivotPoint = true;
            // Left-to-right layouts anchor to the top-left of the parent; right-to-left layouts
            // mirror this to the top-right.
            if (!SystemConfig.IsRTL)
            {
                ret.ParentOrigin = ParentOrigin.TopLeft;
                ret.PivotPoint = PivotPoint.TopLeft;
            }
            else
            {
                ret.ParentOrigin = ParentOrigin.TopRight;
                ret.PivotPoint = PivotPoint.TopRight;
            }
        }

        /// <summary>
        /// Retrieve the AlphaFunction instance of given style.
        /// </summary>
        /// <param name="style">Style to be set</param>
        /// <returns>an instance of AlphaFunction</returns>
        public static AlphaFunction GetAlphaFunction(AnimationStyle style)
        {
            // The two vectors are the two control points of a cubic Bézier easing curve.
            Vector2 argumentX = null;
            Vector2 argumentY = null;

            switch (style)
            {
                case AnimationStyle.Elastic:
                    // A second coordinate of 2.0 lifts the curve above 1, so animations using it
                    // overshoot their target before settling.
                    argumentX = new Vector2(0.21f, 2.00f);
                    argumentY = new Vector2(0.14f, 1.00f);
                    break;

                case AnimationStyle.Out:
                    argumentX = new Vector2(0.19f, 1.00f);
                    argumentY = new Vector2(0.22f, 1.00f);
                    break;

                case AnimationStyle.Basic:
                    argumentX = new Vector2(0.30f, 0.00f);
                    argumentY = new Vector2(0.15f, 1.00f);
                    break;

                case AnimationStyle.BreathIn:
                    argumentX = new Vector2(0.50f, 0.00f);
                    argumentY = new Vector2(0.70f, 1.00f);
                    break;

                case AnimationStyle.BreathOut:
                    argumentX = new Vector2(0.30f, 0.00f);
                    argumentY = new Vector2(0.40f, 1.00f);
                    break;

                default:
                    break;
            }

            return new AlphaFunction(argumentX, argumentY);
        }

        /// <summary>
        /// Retrieve the formatted string with given long ticks value
        /// </summary>
        /// <param name="ticks">Ticks value. DateTime.ticks</param>
        /// <returns>Text of TimeStamp</returns>
        public static string GetTimestampString(long ticks)
        {
            try
            {
                // The DateTime constructor throws for ticks below zero or beyond
                // DateTime.MaxValue; the catch below turns that into an empty string.
                DateTime dateTime = new DateTime(ticks);

                // Compared with the device's current local date, e.g. an item from today shows as
                // hour and minute with AM/PM, and an older one as year, month and day.
                if (dateTime.Date == DateTime.Now.Date)
                {
                    return TimeUtil.ConvertToDateTimeString(dateTime, TimeUtil.TimeStringFormatType.HourMinAMPM, false);
                }

                return TimeUtil.ConvertToDateTimeString(dateTime, TimeUtil.TimeStringFormatType.YearMonthDay, false);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Retrieve the mask view for dimming the screen.
        /// </summary>
        /// <param name="size">Size of the mask view. Null for full screen size.</param>
        /// <returns>View being served as mask</returns>
        public static View GetMaskView(Size2D size = null)
        {
            // The name is what RemoveMaskView searches for, so it must stay in step with the
            // string used there.
            View ret = new View
            {
                Name = "maskViewForDim",
                BackgroundColor = new Color(0.07450981F, 0.11372549F, 0.13333334F, 0.4F)
            };

            // Without a size the mask stretches to fill its parent; otherwise it keeps the given
            // fixed size.
            if (size == null)
            {
                ret.WidthResizePolicy = ResizePolicyType.FillToParent;
                ret.HeightResizePolicy = ResizePolicyType.FillToParent;
            }
            else
            {
                ret.Size2D = size;
            }

            return ret;
        }

        /// <summary>
        /// Remove the mask view if it already added on this view.
        /// </summary>
        public static void RemoveMaskView(this View view)
        {
            // A null view, or one with no mask child, returns without doing anything, so the call
            // is harmless before any mask was added.
            if (view == null)
            {
                return;
            }

            // Looks the mask up by the name that GetMaskView gives it.
            View maskView = view.FindChildByName("maskViewForDim");

            if (maskView == null)
            {
                return;
            }

            maskView.ReleaseObject();
        }
    }
}
