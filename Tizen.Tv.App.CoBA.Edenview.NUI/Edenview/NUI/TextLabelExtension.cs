/*
 * Extension methods for Tizen NUI TextLabel: capping width at the natural size, starting and
 * stopping auto-scroll, adding an outline, and applying a font, size and color chosen by a style
 * type string. The style lookups take the part after the last underscore as the subtype, so
 * "X_WHITE_TITLE1" resolves to TITLE1, and a string with no underscore is used whole. Each lookup
 * accepts the same eight subtypes and throws for any other one. Auto-scroll keeps itself up to
 * date by hooking Relayout, so a label that is resized later starts or stops scrolling on its own.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    // NOTES:
    //
    // All BindStyle takes type of Theme_MODE_TYPE_SUBTYPE
    // ex) EMPTYSEARCH, TITLE1, TITLE2, BODY1, BODY2, BODY3
    //
    public static class TextLabelExtension
    {
        private static readonly float INITIAL_SPEED = 50.0f;
        /// <summary>
        /// Also used as AutoScrollGap, and it feeds into the speed formula in StartAutoScroll.
        /// </summary>
        private static readonly float SCROLL_GAP = 50.0f;

        /// <summary>
        /// The label gets the smaller of its natural text width and limit, so short text is not
        /// padded out to the limit.
        /// </summary>
        public static void UpdateWidthWithLimit(this TextLabel self, float limit)
        {
            var naturalWidth = self.NaturalSize2D.Width;
            ((View)self).SizeWidth = naturalWidth > limit ? limit : naturalWidth;
        }

        public static void StartAutoScroll(this TextLabel self)
        {
            if (GUIDef.ENLARGE_ON || GUIDef.HIGHCONTRAST_ON)
            {
                // for accessibility, it should be in STOP position in normal mode.
                return;
            }
            // Scrolling starts only when the text is wider than the label and is not already
            // scrolling; this guard also keeps the Relayout handler from being added twice.
            if (((View)self).SizeWidth < ((View)self).NaturalSize2D.Width && !self.EnableAutoScroll)
            {
                float naturalWidth = ((View)self).NaturalSize2D.Width;
                // Speed grows with the gap's share of the text: a natural width of 500 gives 550 /
                // 500 * 50 = 55.
                float speed = (naturalWidth + SCROLL_GAP) / naturalWidth * INITIAL_SPEED;
                self.AutoScrollLoopCount = 0;
                self.AutoScrollLoopDelay = 1f;
                self.AutoScrollSpeed = (int)speed;
                self.AutoScrollGap = SCROLL_GAP;
                // After this, every relayout runs ScrollCheckCallback, which calls StartAutoScroll
                // again, so the label stops scrolling once it becomes wide enough.
                self.EnableAutoScroll = true;

                ((View)self).Relayout += ScrollCheckCallback;
            }
            else if (((View)self).SizeWidth >= ((View)self).NaturalSize2D.Width && self.EnableAutoScroll)
            {
                // This branch handles a label that now fits its text: it stops at once and removes
                // the relayout hook.
                self.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                self.EnableAutoScroll = false;
                ((View)self).Relayout -= ScrollCheckCallback;
            }
        }

        /// <summary>
        /// Unlike StartAutoScroll, this stops without checking any width and also ignores the
        /// accessibility flags.
        /// </summary>
        public static void StopAutoScroll(this TextLabel self)
        {
            self.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            self.EnableAutoScroll = false;
            ((View)self).Relayout -= ScrollCheckCallback;
        }

        /// <summary>
        /// Re-checks on each relayout of the label, starting or stopping the scroll as the new size
        /// requires.
        /// </summary>
        static void ScrollCheckCallback(object sender, EventArgs args)
        {
            var textLabel = sender as TextLabel;
            if (textLabel == null)
            {
                FSLogger.Error("sender is not textLabel");
                return;
            }
            textLabel.StartAutoScroll();
        }

        public static void ApplyOutstroke(this TextLabel self)
        {
            // The map is disposed when the using block ends, after it has been assigned to
            // Outline; width is 1 with the color at 0.25 alpha.
            using (var propertyMap = new PropertyMap()
                .Add("color", new PropertyValue(Utility.Hex2Color(0x223036, 0.25f)))
                .Add("width", new PropertyValue(1)))
            {
                self.Outline = propertyMap;
            }
        }

        ///////////////////////////////////
        /// Bind style methods

        public static void BindStyle(this TextLabel self, string type, bool widget = false)
        {
            // The font lookup runs first, so an unknown subtype throws before any property is
            // changed.
            self.FontFamily = GetFontFamily(type);
            self.PixelSize = GetPixelSize(type);
            self.TextColor = GetTextColor(type, widget);
        }

        public static string GetFontFamily(string type)
        {
            // LastIndexOf returns -1 when there is no underscore, so Substring(0) takes the whole
            // string.
            var typeSubstr = type.Substring(type.LastIndexOf('_') + 1);
            switch (typeSubstr)
            {
                case "EMPTYSEARCH":
                    return "QuavilorOneUI_300";
                case "TITLE1":
                case "BODY1":
                case "CALLOUT2":
                case "CAPTION":
                    return "QuavilorOneUI_400";
                case "TITLE2":
                case "BODY3":
                case "CALLOUT1":
                    return "QuavilorOneUI_600";
                default:
                    throw new Exception("There is no such TextFont whose type is " + type);
            }
        }

        public static Color GetTextColor(string type, bool widget = false)
        {
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            // Alpha is worked out before the branch, so outside high contrast an unknown subtype
            // throws here even when the white branch below would apply.
            var alpha = GetTextColorAlpha(subType);
            Color textColor;
            // "WHITE" is searched for anywhere in the full type string, not only in the subtype;
            // THE_WALL_FLAG forces white only when widget is false.
            if (type.Contains("WHITE") || GUIDef.HIGHCONTRAST_ON || (GUIDef.THE_WALL_FLAG && !widget))
            {
                textColor = Utility.Hex2Color(0xFFFFFF, alpha);
            }
            else
            {
                switch (subType)
                {
                    case "EMPTYSEARCH":
                    case "TITLE2":
                    case "CALLOUT1":
                    case "BODY3":
                    case "CALLOUT2":
                    case "CAPTION":
                        // In theme mode, these subtypes take GUIDef.THEME_COLOR unchanged, and the
                        // computed alpha is not applied to it.
                        textColor = GUIDef.IS_THEME_MODE? GUIDef.THEME_COLOR : Utility.Hex2Color(0x262626, alpha);
                        break;
                    case "BODY1":
                        textColor = Utility.Hex2Color(0x262626, alpha);
                        break;
                    case "TITLE1":
                        textColor = Utility.Hex2Color(0, alpha);
                        break;
                    default:
                        throw new Exception("There is no such TextFont whose type is " + type);
                }
            }
            return textColor;
        }

        /// <summary>
        /// Each accepted subtype maps to a fixed GUIDef font size constant; TITLE2 and BODY1 share
        /// one size.
        /// </summary>
        public static float GetPixelSize(string type)
        {
            var typeSubstr = type.Substring(type.LastIndexOf('_') + 1);
            switch (typeSubstr)
            {
                case "TITLE1":
                    return GUIDef.FONT_SIZE_52;
                case "TITLE2":
                case "BODY1":
                    return GUIDef.FONT_SIZE_30;
                case "BODY3":
                    return GUIDef.FONT_SIZE_24;
                case "CALLOUT1":
                    return GUIDef.FONT_SIZE_26;
                case "CALLOUT2":
                    return GUIDef.FONT_SIZE_22;
                case "CAPTION":
                    return GUIDef.FONT_SIZE_20;
                case "EMPTYSEARCH":
                    return GUIDef.FONT_SIZE_35;
                default:
                    throw new Exception("There is no such TextFont whose type is " + type);
            }
        }

        private static float GetTextColorAlpha(string subType)
        {
            float alpha;
            // CAPTION is checked first, so it stays at 0.8 even in high contrast; any other
            // subtype gets 1.0 in high contrast, including one the switch would reject.
            if (subType.Equals("CAPTION"))
            {
                alpha = 0.8f;
            }
            else if (GUIDef.HIGHCONTRAST_ON)
            {
                alpha = 1.0f;
            }
            else
            {
                switch (subType)
                {
                    case "EMPTYSEARCH":
                    case "TITLE1":
                    case "BODY1":
                    case "TITLE2":
                    case "CALLOUT1":
                        alpha = 1.0f;
                        break;
                    case "BODY3":
                    case "CALLOUT2":
                        alpha = 0.9f;
                        break;
                    default:
                        throw new Exception("There is no such TextFont whose type is " + subType);
                }
            }
            return alpha;
        }

        internal static void OnTextRelayout(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Prefixes U+200F RIGHT-TO-LEFT MARK so that bidi layout treats the text as starting with
        /// a right-to-left character.
        /// </summary>
        internal static string FixRTLText(this string text)
        {
            return "\u200F" + text;
        }

        /// <summary>
        /// Prefixes U+200E LEFT-TO-RIGHT MARK so that bidi layout treats the text as starting with
        /// a left-to-right character.
        /// </summary>
        internal static string FixLTRText(this string text)
        {
            return "\u200E" + text;
        }
    }
}
