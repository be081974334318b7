/*
 * Supplies banner attribute presets through a lazily created single instance. GetAttr builds a
 * fresh Banner.Attributes for the "C_Banner" style only, choosing the mask stroke by high-contrast
 * state and taking text attributes from FontStyle. It returns null for any other style, and it
 * never reads newSize.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class BannerStyle : Style
    {
         private static BannerStyle instance = null;
         public static BannerStyle Instance
         {
              get
              {
                   if (instance == null)
                   {
                        instance = new BannerStyle();
                   }
                   return instance;
              }
         }

         private BannerStyle()
         {
         }

         internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
         {
              Banner.Attributes attr = new Banner.Attributes();
              switch (style)
              {
                    // Item spacing grows from 80 to 110 when an item is focused.
                    case "C_Banner":
                    {
                            attr.NormalItemSpacing = 80;
                            attr.FocusItemSpacing = 110;
                            //Mask
                            if(highContrastState)
                            {
                                // In high contrast both strokes are opaque white, and the focused
                                // stroke widens to 4 so focus stands out without relying on color.
                                // Otherwise both strokes are 1 wide and only the gray's alpha
                                // changes, from 0.4 to 1.0.
                                attr.NormalMaskStrokeColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                attr.NormalMaskStrokeWidth = 1;
                                attr.FocusMaskStrokeColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                attr.FocusMaskStrokeWidth = 4;
                            }
                            else
                            {
                                attr.NormalMaskStrokeColor = Utility.Hex2Color(0x828282, 0.4f);
                                attr.NormalMaskStrokeWidth = 1;
                                attr.FocusMaskStrokeColor = Utility.Hex2Color(0x828282, 1.0f);
                                attr.FocusMaskStrokeWidth = 1;
                            }
                            // A focused item is drawn at 1.2 times the size of a normal one.
                            attr.FocusItemScaleFactor = 1.2f;
                            attr.NormalItemScaleFactor = 1.0f;

                            //Text
                            attr.TextAttrs = FontStyle.GetAttribute("R_BLACKTEXT_CALLOUT1","Normal",enlargeState,enlargeType,highContrastState);

                            return attr;
                        }
              }

            // Callers must handle null for any style name other than "C_Banner".
            return null;
        }
     }
}
