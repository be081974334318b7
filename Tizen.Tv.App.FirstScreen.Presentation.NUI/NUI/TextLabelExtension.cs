/*
 * Helpers for NUI TextLabel: width capping, marquee scrolling, a fixed outline, and styling from
 * type names. BindStyle resolves a type string through GetFontFamily, GetPixelSize and
 * GetTextColor. Each of these looks only at the part after the last underscore and throws for an
 * unknown part. Auto scroll hooks Relayout, so later size changes switch scrolling on or off.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public static class TextLabelExtension
    {
        /// <summary>
        /// Example: natural width 300 with limit 250 gives width 250, while natural width 200 gives
        /// 200.
        /// </summary>
        public static void UpdateWidthWithLimit(this TextLabel self, float limit)
        {
            int naturalWidth = self.NaturalSize2D.Width;
            self.SizeWidth = naturalWidth > limit ? limit : naturalWidth;
        }

        private static readonly float INITIAL_SPEED = 50f;
        private static readonly float SCROLL_GAP = 50f;

        /// <summary>
        /// Turns scrolling on when the text is wider than the label and off when it fits. When the
        /// current state already matches, nothing changes. Enlarge and high contrast modes skip the
        /// method entirely.
        /// </summary>
        public static void StartAutoScroll(this TextLabel self)
        {
            if (GUIDef.ENLARGE_ON || GUIDef.HIGHCONTRAST_ON)
            {
                return;
            }
            if (self.SizeWidth < self.NaturalSize2D.Width && !self.EnableAutoScroll)
            {
                float naturalWidth = self.NaturalSize2D.Width;
                // Example: natural width 200 gives (200 + 50) / 200 * 50 = 62.5, stored as 62;
                // wider text gives a value closer to 50.
                var speedMs = (naturalWidth + SCROLL_GAP) / naturalWidth * INITIAL_SPEED;
                self.AutoScrollLoopCount = 0;
                self.AutoScrollLoopDelay = 1f;
                self.AutoScrollSpeed = (int)speedMs;
                self.AutoScrollGap = SCROLL_GAP;
                self.EnableAutoScroll = true;
                // ScrollCheckCallback reruns this check after each relayout, which is how a later
                // widening of the label stops the scroll.
                self.Relayout += ScrollCheckCallback;
            }
            else if (self.SizeWidth >= self.NaturalSize2D.Width && self.EnableAutoScroll)
            {
                self.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                self.EnableAutoScroll = false;
                self.Relayout -= ScrollCheckCallback;
            }
        }

        /// <summary>
        /// Stops at once whether or not scrolling was running; removing a handler that was never
        /// added has no effect.
        /// </summary>
        public static void StopAutoScroll(this TextLabel self)
        {
            self.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            self.EnableAutoScroll = false;
            self.Relayout -= ScrollCheckCallback;
        }

        /// <summary>
        /// StartAutoScroll attaches this callback only to TextLabels, so the cast finds one.
        /// </summary>
        private static void ScrollCheckCallback(object sender, EventArgs args)
        {
            StartAutoScroll(sender as TextLabel);
        }

        public static void ApplyOutstroke(this TextLabel self)
        {
            self.Outline = new PropertyMap()
                .Add("color", new PropertyValue(Tizen.TV.NUI.Utility.Hex2Color(0x223036, 0.25f)))
                .Add("width", new PropertyValue(1));
        }

        public static void BindStyle(this TextLabel self, string type)
        {
            self.FontFamily = GetFontFamily(type);
            self.PixelSize = GetPixelSize(type);
            self.TextColor = GetTextColor(type);
        }

        internal static void OnTextRelayout(object sender, EventArgs args)
        {
        }

        public static string GetFontFamily(string type)
        {
            // LastIndexOf returns -1 when there is no underscore, so the whole string becomes the
            // subtype. Example: "LIST_WHITE_BODY1" gives "BODY1".
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            return subType switch
            {
                "EMPTYSEARCH" => "QuavilorOneUI_300",
                "DISPLAY" or "HEADLINE1" or "HEADLINE2" or "TITLE1" or "BODY1" or "BODY2" or "CALLOUT2" or "CAPTION"  => "QuavilorOneUI_400",
                "TITLE2" or "BODY3" or "CALLOUT1" => "QuavilorOneUI_600",
                _ => throw new Exception($"There is no such TextFont whose type is {type}"),
            };
        }

        public static Color GetTextColor(string type)
        {
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            // Alpha is computed first, so an unknown subtype throws here even when the text would
            // be white. Under high contrast it does not throw, because GetTextColorAlpha then
            // accepts any subtype.
            var alpha = GetTextColorAlpha(subType);

            const uint Black_000000 = 0x000000;
            const uint Grey_262626 = 0x262626;
            const uint White_FFFFFF = 0xffffff;

            Color result;
            // "WHITE" is searched for anywhere in the full type, not only in the subtype, and high
            // contrast makes every type white.
            if (type.Contains("WHITE") || GUIDef.HIGHCONTRAST_ON)
            {
                result = Tizen.TV.NUI.Utility.Hex2Color(White_FFFFFF, alpha);
            }
            else
            {
                result = subType switch
                {
                    "EMPTYSEARCH" or "HEADLINE1" or "HEADLINE2" or "BODY1" or "TITLE2" or "CALLOUT1" or "BODY2" or "BODY3" or "CALLOUT2" or "CAPTION" => Tizen.TV.NUI.Utility.Hex2Color(Grey_262626, alpha),
                    "DISPLAY" or "TITLE1" => Tizen.TV.NUI.Utility.Hex2Color(Black_000000, alpha),
                    _ => throw new Exception($"There is no such TextFont whose type is {type}"),
                };
            }

            return result;
        }

        public static float GetPixelSize(string type)
        {
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            return subType switch
            {
                "DISPLAY" => GUIDef.FONT_SIZE_74,
                "HEADLINE1" or "TITLE1" => GUIDef.FONT_SIZE_52,
                "HEADLINE2" => GUIDef.FONT_SIZE_46,
                "TITLE2" or "BODY1" => GUIDef.FONT_SIZE_30,
                "BODY2" or "BODY3" => GUIDef.FONT_SIZE_24,
                "CALLOUT1" => GUIDef.FONT_SIZE_26,
                "CALLOUT2" => GUIDef.FONT_SIZE_22,
                "CAPTION" => GUIDef.FONT_SIZE_20,
                "EMPTYSEARCH" => GUIDef.FONT_SIZE_35,
                _ => throw new Exception($"There is no such TextFont whose type is {type}"),
            };
        }

        private static float GetTextColorAlpha(string subType)
        {
            float alpha;
            // CAPTION is checked before high contrast, so captions keep 0.8 alpha in that mode
            // too.
            if (subType.Equals("CAPTION"))
            {
                alpha = 0.8f;
            }
            else if (GUIDef.HIGHCONTRAST_ON)
            {
                alpha = 1f;
            }
            else
            {
                alpha = subType switch
                {
                    "EMPTYSEARCH" or "DISPLAY" or "TITLE1" or "HEADLINE1" or "HEADLINE2" or "BODY1" or "TITLE2" or "CALLOUT1" => 1f,
                    "BODY2" or "BODY3" or "CALLOUT2" => 0.9f,
                    _ => throw new Exception($"There is no such TextFont whose type is {subType}"),
                };
            }

            return alpha;
        }

        internal static string FixRTLText(this string text)
        {
            // U+200F is the Unicode right-to-left mark.
            return "\u200F" + text;
        }
    }
}
