/*
 * Chooses a black or white font for a background image from the image's picked colour. The colour
 * is converted from RGB to HSL, and only lightness decides: a light colour gives black text,
 * anything else white. A colour name string can also be mapped to a font style directly.
 */
using Tizen.TV.NUI;
using Tizen.NUI;
using System;
using System.Linq;


namespace Tizen.TV.Service.Ambient.Util
{
    internal class CheckFontStyleUtil
    {
        /// <summary>
        /// Hue is stored in whole degrees; saturation and lightness stay on the colour's float
        /// scale.
        /// </summary>
        private struct HSL
        {
            private int _h;
            private float _s;
            private float _l;

            public HSL(int h, float s, float l)
            {
                _h = h;
                _s = s;
                _l = l;
            }

            public int H
            {
                get
                {
                    return _h;
                }
                set
                {
                    _h = value;
                }
            }

            public float S
            {
                get
                {
                    return _s;
                }
                set
                {
                    _s = value;
                }
            }

            public float L
            {
                get
                {
                    return _l;
                }
                set
                {
                    _l = value;
                }
            }


            /// <summary>
            /// Compares all three parts with exact float equality.
            /// </summary>
            public bool Equals(HSL hsl)
            {
                return H == hsl.H && S == hsl.S && L == hsl.L;
            }
        }

        /// <summary>
        /// Standard RGB to HSL conversion. Example: (1, 0.5, 0) gives L 0.5, S 1 since L ≤ 0.5, and
        /// the red branch gives hue 0.5/6 ≈ 0.083, so H is 30.
        /// </summary>
        private static HSL RGBToHSL(Color rgb)
        {
            HSL result = new HSL();

            float r = rgb.R;
            float g = rgb.G;
            float b = rgb.B;

            SerialLog.E("[" + r + "," + g + "," + b + "]");

            float vMin = Math.Min(Math.Min(r, g), b);
            float vMax = Math.Max(Math.Max(r, g), b);
            float delta = vMax - vMin;

            result.L = (vMax + vMin) / 2;
            // Grey shades have no hue or saturation; this branch also avoids dividing by a zero
            // delta.
            if (delta == 0)
            {
                result.H = 0;
                result.S = 0;
            }
            else
            {
                result.S = result.L <= (0.5) ? (delta / (vMax + vMin)) : (delta / (2 - vMax - vMin));

                float hue;
                if (r == vMax)
                {
                    hue = ((g - b) / 6) / delta;
                }
                else if (g == vMax)
                {
                    hue = (1.0f / 3) + ((b - r) / 6.0f) / delta;
                }
                else
                {
                    hue = (2.0f / 3) + ((r - g) / 6.0f) / delta;
                }
                // Wraps the hue into 0..1 before converting to degrees; the cast truncates, so H
                // falls in 0..359.
                if (hue < 0)
                    hue += 1;
                if (hue > 1)
                    hue -= 1;

                result.H = (int)(hue * 360); ;
            }
            return result;
        }

        /// <summary>
        /// White is the default and is also returned when picking or converting the colour throws.
        /// </summary>
        internal static EFontStyle GetFontStyle(string bgimagePath)
        {
            EFontStyle colorChange = EFontStyle.E_WHITE_FONT;

            try
            {
                Color color = ImageColorPicker.Instance.GetImageColorPick(bgimagePath);
                HSL hsl = RGBToHSL(color);

                SerialLog.E("L : " + hsl.L + " S : " + hsl.S + " H : " + hsl.H);
                // Lightness is scaled to 0..100 and truncated, so 0.605 becomes 60 and stays
                // white, while 0.61 gives black.
                if ((int)(hsl.L * 100) > 60)
                {
                    colorChange = EFontStyle.E_BLACK_FONT;
                }
            }
            catch (Exception e)
            {
                SerialLog.E("BG Image file Error",e.ToString());
            }

            SerialLog.E(" Font Style : " + colorChange);
            return colorChange;
        }

        /// <summary>
        /// Case-sensitive match on "Black" or "White"; any other value, null included, gives black.
        /// </summary>
        internal static EFontStyle ConverFontStyle(string stringColor)
        {
            EFontStyle colorChange = EFontStyle.E_BLACK_FONT;

            if (stringColor == "Black")
            {
                colorChange = EFontStyle.E_BLACK_FONT;
            }
            else if (stringColor == "White")
            {
                colorChange = EFontStyle.E_WHITE_FONT;
            }

            return colorChange;
        }


    }

}
