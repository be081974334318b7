/*
 * Extension helpers for NUI views. BindStyle and BindShadowStyle split an underscore-separated
 * style string into fields and apply the font family, color with alpha, pixel size or shadow color
 * and offset to a TextLabel, using private parsers that throw on values they cannot read. Other
 * helpers move key focus, start or stop marquee scrolling only when the text is wider than its
 * label, and read a weak reference without throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    public static class HotelExtensions
    {
        /// <summary>
        /// Maps symbolic style names to encoded style strings; it is only consulted when the caller
        /// passes isUXPrincipleStyle, and unknown names are parsed as they stand.
        /// </summary>
        private static readonly Dictionary<string, string> UX_PRINCIPLE_STYLE = new Dictionary<string, string>()
        {
            { "R_BLACKTEXT_BODY1", "R_400_262626_1.0_30" },
            { "R_BLACKTEXT_BODY2", "R_400_262626_0.9_24" },
            { "R_BLACKTEXT_BODY3", "R_600_262626_0.9_24" },
            { "R_BLACKTEXT_CALLOUT1", "R_600_262626_1.0_26" },
        };

        public static void BindStyle(this TextLabel self, string strStyle, bool isUXPrincipleStyle = false)
        {
            if (isUXPrincipleStyle && UX_PRINCIPLE_STYLE.ContainsKey(strStyle))
            {
                strStyle = UX_PRINCIPLE_STYLE[strStyle];
            }

            // Field 0 is ignored; fields 1 to 4 are font weight, hex color, alpha and pixel size,
            // so "R_400_262626_1.0_30" gives weight 400, color 262626, alpha 1.0 and size 30. The
            // string needs at least five fields, or the indexing below throws; an empty field
            // leaves that property unchanged.
            string[] c = strStyle.Split('_');

            if (!string.IsNullOrWhiteSpace(c[1]))
            {
                self.FontFamily = GetFontFamily(c[1]);
            }

            if (!string.IsNullOrWhiteSpace(c[2]))
            {
                // An empty alpha field means full opacity.
                if (string.IsNullOrWhiteSpace(c[3]))
                {
                    self.TextColor = GetTextColor(c[2], "1.0");
                }
                else
                {
                    self.TextColor = GetTextColor(c[2], c[3]);
                }
            }
            if (!string.IsNullOrWhiteSpace(c[4]))
            {
                self.PixelSize = GetPixelSize(c[4]);
            }
        }

        public static void BindShadowStyle(this TextLabel self, string strStyle)
        {
            // Shadow fields are color, alpha, x offset and y offset; for "S_000000_0.5_0_2" the
            // shadow is color 000000 at alpha 0.5, shifted by (0, 2). The offset is applied only
            // when both of its fields are present.
            string[] c = strStyle.Split('_');

            if (!string.IsNullOrWhiteSpace(c[1]))
            {
                if (string.IsNullOrWhiteSpace(c[2]))
                {
                    self.ShadowColor = GetTextColor(c[1], "1.0");
                }
                else
                {
                    self.ShadowColor = GetTextColor(c[1], c[2]);
                }
            }

            if (!string.IsNullOrWhiteSpace(c[3]) && !string.IsNullOrWhiteSpace(c[4]))
            {
                self.ShadowOffset = GetShadowOffset(c[3], c[4]);
            }
        }

        private static string GetFontFamily(string strFont)
        {
            // Only the weights 200 to 800 in steps of 100 are accepted; any other value throws.
            switch (strFont)
            {
                case "200":
                    return "QuavilorOneUI_200";
                case "300":
                    return "QuavilorOneUI_300";
                case "400":
                    return "QuavilorOneUI_400";
                case "500":
                    return "QuavilorOneUI_500";
                case "600":
                    return "QuavilorOneUI_600";
                case "700":
                    return "QuavilorOneUI_700";
                case "800":
                    return "QuavilorOneUI_800";
                default:
                    throw new Exception(string.Format("There is no such FontFamily whose type is {0}", strFont));
            }
        }

        private static Color GetTextColor(string strHexColor, string strAlpha)
        {
            // The color is parsed as hex, and an alpha that cannot be parsed falls back to 1
            // instead of failing.
            if (uint.TryParse(strHexColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint hexColor))
            {
                if (!float.TryParse(strAlpha, out float alpha))
                {
                    alpha = 1f;
                }
                return Tizen.TV.NUI.Utility.Hex2Color(hexColor, alpha);
            }
            else
            {
                throw new Exception(string.Format("Invalid Hex number: {0}", strHexColor));
            }
        }

        private static float GetPixelSize(string strFontSize)
        {
            // Only whole numbers are accepted, so "24.5" throws even though the result is a float.
            if (int.TryParse(strFontSize, out int fontSize))
            {
                return fontSize;
            }
            else
            {
                throw new Exception(string.Format("There is no such TextFont whose type is {0}", strFontSize));
            }
        }

        private static Vector2 GetShadowOffset(string strSize, string strYDistance)
        {
            if (float.TryParse(strSize, out float width) && float.TryParse(strYDistance, out float height))
            {
                return new Vector2(width, height);
            }
            else
            {
                throw new Exception(string.Format("There is no such Size whose type is {0} {1}", strSize, strYDistance));
            }
        }

        public static void SetFocus(this Control self)
        {
            // Focus is cleared before it is set, and the control is raised so it draws above its
            // siblings.
            FocusManager.Instance.ClearFocus();
            FocusManager.Instance.SetCurrentFocusView(self);
            self.RaiseToTop();
        }

        private static readonly float INITIAL_SPEED = 50;
        private static readonly float SCROLL_GAP = 50;

        public static void StartAutoScroll(this TextLabel self)
        {
            // Scrolling is enabled only when the text's natural width exceeds the label width;
            // otherwise nothing is changed.
            if (self.SizeWidth < self.NaturalSize2D.Width)
            {
                float currWidth = self.NaturalSize2D.Width;
                // Speed grows with the gap: for text 500 wide, (500 + 50) / 500 * 50 = 55,
                // truncated to an int below.
                float speed = (currWidth + SCROLL_GAP) / currWidth * INITIAL_SPEED;

                // A loop count of 0 makes the text scroll until it is stopped.
                self.AutoScrollLoopCount = 0;
                self.AutoScrollLoopDelay = 1f;
                self.AutoScrollSpeed = (int)speed;
                self.AutoScrollGap = SCROLL_GAP;
                self.EnableAutoScroll = true;
            }
        }

        public static void StopAutoScroll(this TextLabel self)
        {
            // Immediate stop mode ends the scroll at once instead of letting the current lap
            // finish.
            self.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            self.EnableAutoScroll = false;
        }

        public static void FocusToSelf(this View self)
        {
            // The focus manager is called only when focus is not already on this view.
            if (FocusManager.Instance.GetCurrentFocusView() != self)
            {
                FocusManager.Instance.SetCurrentFocusView(self);
            }
        }

        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T obj;
            // Returns null once the target has been collected.
            if (reference.TryGetTarget(out obj))
            {
                return obj;
            }

            return null;
        }
    }
}
