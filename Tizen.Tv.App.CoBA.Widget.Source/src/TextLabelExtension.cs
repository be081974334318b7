/*
 * Maps a style type string to font family, pixel size and text color for TextLabels. The text
 * after the last underscore picks the style, and only BODY1 and BODY2 are fully supported. The
 * static HIGHCONTRAST_ON and ENLARGE_ON flags are read at each lookup to change alpha, color and
 * size. Unknown styles throw System.Exception.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public static class TextLabelExtension
    {
        /// <summary>
        /// Mutable statics read on each call, so a change affects only labels styled afterwards.
        /// </summary>
        public static bool HIGHCONTRAST_ON = false;
        public static bool ENLARGE_ON = false;

        /// <summary>
        /// With enlarge on, FONT_SIZE_30 is 36 and FONT_SIZE_24 is 28, because the int cast
        /// truncates 28.8.
        /// </summary>
        public static float FONT_ENLARGE_RATIO
            => ENLARGE_ON ? 1.2f : 1.0f;

        public static int FONT_SIZE_30
            => (int)(30 * FONT_ENLARGE_RATIO);

        public static int FONT_SIZE_24
            => (int)(24 * FONT_ENLARGE_RATIO);

        /// <summary>
        /// An unsupported subtype already throws in GetFontFamily, before any property is assigned.
        /// </summary>
        public static void BindStyle(this TextLabel self, string type)
        {
            self.FontFamily = GetFontFamily(type);
            self.PixelSize = GetPixelSize(type);
            self.TextColor = GetTextColor(type);
        }

        public static string GetFontFamily(string type)
        {
            // For "A_B_BODY2" this gives "BODY2"; with no underscore, LastIndexOf returns -1, so
            // the whole string is used.
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            switch (subType)
            {
                case "BODY1":
                case "BODY2":
                    return "QuavilorOneUI_400";

                default:
                    throw new System.Exception("There is no such TextFont whose type is " + type);
            }
        }

        public static Color GetTextColor(string type)
        {
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            var alpha = GetTextColorAlpha(subType);

            Color color;
            // "WHITE" anywhere in the type, or high contrast, gives white at the looked-up alpha;
            // the alpha lookup runs first, so it can still throw.
            if (type.Contains("WHITE") || HIGHCONTRAST_ON)
            {
                color = Utility.Hex2Color(0xFFFFFF, alpha);
            }
            else
            {
                switch (subType)
                {
                    case "BODY1":
                    case "BODY2":
                        color = Utility.Hex2Color(0x262626, alpha);
                        break;

                    default:
                        throw new System.Exception("There is no such TextFont whose type is " + type);
                }
            }

            return color;
        }

        public static float GetPixelSize(string type)
        {
            var subType = type.Substring(type.LastIndexOf('_') + 1);
            switch (subType)
            {
                case "BODY1":
                    return FONT_SIZE_30;

                case "BODY2":
                    return FONT_SIZE_24;

                default:
                    throw new System.Exception("There is no such TextFont whose type is " + type);
            }
        }

        private static float GetTextColorAlpha(string subType)
        {
            float alpha;

            // CAPTION gets 0.8 alpha even under high contrast, but GetTextColor returns it only
            // through the white branch.
            if (subType.Equals("CAPTION"))
            {
                alpha = 0.8f;
            }
            else if (HIGHCONTRAST_ON)
            {
                alpha = 1.0f;
            }
            else
            {
                switch (subType)
                {
                    case "BODY1":
                        alpha = 1.0f;
                        break;

                    case "BODY2":
                        alpha = 0.9f;
                        break;

                    default:
                        throw new System.Exception("There is no such TextFont whose type is " + subType);
                }
            }

            return alpha;
        }
    }
}
