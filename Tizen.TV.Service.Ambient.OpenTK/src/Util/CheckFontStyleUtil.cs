/*
 * Maps a colour name to a font style, and holds an RGB-to-HSL conversion for a NUI Color.
 */
using Tizen.NUI;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class CheckFontStyleUtil
    {
        /// <summary>
        /// Hue in whole degrees; saturation and lightness as fractions.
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
            public int H { get { return _h; } set { _h = value; } }
            public float S { get { return _s; } set { _s = value; } }
            public float L { get { return _l; } set { _l = value; } }

            /// <summary>
            /// Exact comparison of all three fields, the floats included.
            /// </summary>
            public bool Equals(HSL hsl)
            {
                return H == hsl.H && S == hsl.S && L == hsl.L;
            }
        }

        /// <summary>
        /// Treats each channel as 0 to 1, as the 2 - max - min term needs. Pure red (1,0,0) gives
        /// max 1, min 0, delta 1, L 0.5, S 1/(1+0) = 1 and hue 0; pure green lands at 1/3, so H is
        /// 120.
        /// </summary>
        private static HSL RGBToHSL(Color rgb)
        {
            HSL hsl = new HSL();

            var R = (float)rgb.R;
            var G = (float)rgb.G;
            var B = (float)rgb.B;
            SerialLog.E("[" + R + "," + G + "," + B + "]");

            var min = System.Math.Min(System.Math.Min(R, G), B);
            var max = System.Math.Max(System.Math.Max(R, G), B);
            var delta = max - min;

            hsl.L = (max + min) / 2;
            // Grey, with equal channels: hue and saturation are zero and only lightness is kept.
            if (delta == 0)
            {
                hsl.H = 0;
                hsl.S = 0f;
            }
            else
            {
                hsl.S = hsl.L <= 0.5 ? delta / (max + min) : delta / (2 - max - min);

                var hue = 0f;
                if (R == max)
                {
                    hue = ((G - B) / 6) / delta;
                }
                else if (G == max)
                {
                    hue = (1f / 3) + ((B - R) / 6) / delta;
                }
                else
                {
                    hue = (2f / 3) + ((R - G) / 6) / delta;
                }

                // Brings a negative hue from the red branch back into 0 to 1 before the cast drops
                // the fraction. Magenta (1,0,1) gives -1/6, which becomes 5/6 and so H 300.
                if (hue < 0)
                    hue += 1;
                if (hue > 1)
                    hue -= 1;

                hsl.H = (int)(hue * 360);
            }

            return hsl;
        }

        /// <summary>
        /// Exact, case-sensitive match; any other text, null included, gives E_BLACK_FONT.
        /// </summary>
        internal static EFontStyle ConverFontStyle(string stringColor)
        {
            var resultFontStyle = EFontStyle.E_BLACK_FONT;
            if (stringColor == "Black")
            {
                resultFontStyle = EFontStyle.E_BLACK_FONT;
            }
            else if (stringColor == "White")
            {
                resultFontStyle = EFontStyle.E_WHITE_FONT;
            }
            return resultFontStyle;
        }
    }
}
