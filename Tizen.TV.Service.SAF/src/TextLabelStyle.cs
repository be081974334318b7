/*
 * Maps a font style name plus a widget state, enlargement and high-contrast setting to a filled
 * text attribute object for TV text labels. GetAttribute picks a font family, point size and text
 * colour in one large switch over the style, with a nested chain on the state string for the
 * styles that react to state. A local flag records whether the chosen colour needs an outline, and
 * a shared step after the switch adds the outline and the auto-scroll settings that every returned
 * object gets. Style values the switch does not list give null. A second helper turns a packed RGB
 * integer into a colour.
 */
using Tizen.NUI.BaseComponents;

using Tizen.NUI;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Stateless holder of static style lookups; it keeps no fields, so calls do not depend on each
    /// other or on call order.
    /// </summary>
    public class TextLabelStyle
    {
        /// <summary>
        /// Builds a colour from a packed 0xRRGGBB integer and a separate alpha. Each channel is one
        /// byte scaled into 0..1 by dividing by 255. Bits above the lowest 24 are masked away, so
        /// 0xFF262626 and 0x262626 give the same colour, and alpha is never read from the integer.
        /// </summary>
        public static Tizen.NUI.Color Hex2Color(uint hex, float a)
        {
            // These zero starting values are always overwritten below; they only give the locals a
            // definite value before the masking steps.
            float r = 0.0f;
            float g = 0.0f;
            float b = 0.0f;

            // Blue is the lowest byte. For 0x262626 each channel byte is 0x26 = 38, and 38 / 255
            // is about 0.149, so the result is a dark grey with equal channels.
            b = (float)(hex & 0xFFu) / 255.0f;
            // Shifting right by 8 brings the green byte to the bottom before the same 0xFF mask
            // and division by 255.
            g = (float)((hex >> 8) & 0xFFu) / 255.0f;
            // Red comes from bits 16 to 23. The 0xFF mask after the shift is what drops any top
            // byte, for example 0xAA123456 still gives red 0x12 / 255.
            r = (float)((hex >> 16) & 0xFFu) / 255.0f;

            // Alpha is passed straight through without clamping, so a value outside 0..1 reaches
            // the Color constructor unchanged.
            return new Tizen.NUI.Color(r, g, b, a);
        }

        /// <summary>
        /// Returns the attributes for one style, or null when the style is not handled. state is
        /// compared as an exact, case-sensitive string; "Focused", "DisableFocused", "Disabled" and
        /// "Selected" each have their own branch, and every other value, including "Normal", null
        /// or a typo, takes the final branch. enlargeState and enlargeType only change the point
        /// size of the styles with two sizes. highContrastState switches to the high-contrast
        /// colours and, where an outline is drawn, raises the outline alpha. Each call creates a
        /// new object, so callers can change the result without affecting later calls.
        /// </summary>
        public static Tizen.TV.NUI.TextAttributes GetAttribute(FontStyleName style, string state = "Normal", bool enlargeState = false, EnlargeType enlargeType = EnlargeType.All, bool highContrastState = false)
        { 
            // Only FontFamily, PointSize, TextColor, the outline pair when needed, and the
            // auto-scroll settings are assigned; any other member of the object keeps whatever
            // value the constructor gives it.
            TextAttributes returnAttTuple = new TextAttributes();
            // Set inside the switch wherever a light or yellow colour is chosen and read once
            // after the switch. Cases that leave it false get no outline fields assigned at all.
            bool haveOutline = false;

            // Each listed case assigns a family, a size and a colour and then breaks to the shared
            // outline and scroll step. The only early exit is the default case, which skips that
            // step entirely.
            switch (style)
            {
                // The black-text Display style has one fixed size; state, enlargeState and
                // enlargeType are ignored and only highContrastState changes the result.
                case FontStyleName.R_BLACKTEXT_DISPLAY:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 74.0f;
                    // In high contrast the dark text becomes white at full alpha and is outlined;
                    // otherwise it is black and unoutlined.
                    if (highContrastState)
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    break;
                // Headline1 follows the same pattern as Display at 52 points, with a dark grey
                // 0x262626 colour outside high contrast.
                case FontStyleName.R_BLACKTEXT_HEADLINE1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 52.0f;
                    if (highContrastState)
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
                    }
                    break;
                // Headline2 is the Headline1 pattern at 46 points.
                case FontStyleName.R_BLACKTEXT_HEADLINE2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 46.0f;
                    if (highContrastState)
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
                    }
                    break;
                // Title1 shares Headline1's 52 point size but uses black rather than dark grey
                // outside high contrast; it also ignores state and enlargement.
                case FontStyleName.R_BLACKTEXT_TITLE1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 52.0f;
                    if (highContrastState)
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    break;
                // Title2 is the first black-text style that reacts to state and enlargement, and
                // it uses the heavier of the two family names.
                case FontStyleName.R_BLACKTEXT_TITLE2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    // Only EnlargeType.All enlarges the text. With enlargeState true and any
                    // other enlarge type, the base size is kept. While enlargeState is false,
                    // enlargeType is ignored. Enlarged sizes are about 1.2 times the base size
                    // rounded to whole points: 30 becomes 36 here, and 24 becomes 29 (28.8) in the
                    // Body2 and Body3 styles.
                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 36.0f;
                    else
                        returnAttTuple.PointSize = 30.0f;

                    // The state chain is evaluated top to bottom, and each branch sets TextColor
                    // exactly once.
                    if (state == "Focused")
                    {
                        // Focused text is black at full alpha whether or not high contrast is on,
                        // and it never sets the outline flag.
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        // DisableFocused stays black and unoutlined; high contrast only raises its
                        // alpha from 0.4 to 0.5.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        // Disabled text is a faded white with outline in high contrast, and faded
                        // dark grey without outline otherwise.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        // Selected is the only state that uses yellow 0xFFFF00, and only in high
                        // contrast, where it is outlined.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                        }
                    }
                    else
                    {
                        // The fallback for "Normal" and every unrecognised state: white with
                        // outline in high contrast, opaque dark grey otherwise.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
                        }
                    }

                    break;

                // Body1 matches Title2 in sizes and colours for every state; the lighter family
                // name is the only difference.
                case FontStyleName.R_BLACKTEXT_BODY1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    // Same 30 and 36 point pair as Title2.
                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 36.0f;
                    else
                        returnAttTuple.PointSize = 30.0f;

                    if (state == "Focused")
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                        }
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
                        }
                    }

                    break;

                // Body2 has the smaller 24 and 29 point pair and, unlike Title2 and Body1, lets
                // high contrast change its Focused colour.
                case FontStyleName.R_BLACKTEXT_BODY2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 29.0f;
                    else
                        returnAttTuple.PointSize = 24.0f;

                    // Focused is black at 1.0 alpha in high contrast and 0.9 otherwise; neither
                    // case is outlined. With enlargeState true and EnlargeType.All, a Focused
                    // non-high-contrast call gives 29 points and black at alpha 0.9.
                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            // Outside high contrast the Selected colour here is black at 0.9
                            // alpha, matching Focused, rather than the opaque black Title2 uses.
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true; 
                        }
                        else
                        {
                            // The Normal fallback outside high contrast keeps the 0.9 alpha seen
                            // across this style.
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.9f); 
                        }
                    }
                    
                    break;

                // Body3 repeats Body2's sizes and state colours exactly, with the heavier family
                // name.
                case FontStyleName.R_BLACKTEXT_BODY3:

                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 29.0f;
                    else
                        returnAttTuple.PointSize = 24.0f;

                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f);
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f);
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f);
                        }
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.9f);
                        }
                    }

                    break;

                // Callout1 uses its own size pair, 26 points normally and 32 when enlarged with
                // EnlargeType.All; its state colours follow the Title2 pattern, including a
                // Focused colour that ignores high contrast.
                case FontStyleName.R_BLACKTEXT_CALLOUT1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    // Enlarged and normal sizes are picked by the same two-part condition as every
                    // other two-size style.
                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 32.0f;
                    else
                        returnAttTuple.PointSize = 26.0f;

                    if (state == "Focused")
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                        }
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
                        }
                    }

                    break;

                // Callout2 uses 22 points normally and 27 when enlarged with EnlargeType.All, and
                // its colours follow the Body2 pattern with 0.9 alpha outside high contrast.
                case FontStyleName.R_BLACKTEXT_CALLOUT2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 27.0f;
                    else
                        returnAttTuple.PointSize = 22.0f;

                    // As in Body2, Focused only differs between high contrast and not in alpha:
                    // 1.0 against 0.9.
                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
                        }
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                            haveOutline = true;
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                            haveOutline = true; 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.9f); 
                        }
                    }

                    break;
                // Caption reacts to enlargement, 20 or 24 points, but not to state: every state
                // gets the same colour at 0.8 alpha, white and outlined in high contrast, dark
                // grey otherwise.
                case FontStyleName.R_BLACKTEXT_CAPTION:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 24.0f;
                    else
                        returnAttTuple.PointSize = 20.0f;

                    if (highContrastState)
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.8f);
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.8f);
                    }
                    break;
                // White-text Display is always white, opaque and outlined; state and enlargement
                // are ignored, and high contrast only changes the outline alpha applied after the
                // switch.
                case FontStyleName.R_WHITETEXT_DISPLAY:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 74.0f;
                    returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                    haveOutline = true; 
                    break;
                // White-text Headline1 is the same as white Display at 52 points.
                case FontStyleName.R_WHITETEXT_HEADLINE1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 52.0f;
                    returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                    haveOutline = true; 
                    break;
                // White-text Headline2 is the same pattern at 46 points.
                case FontStyleName.R_WHITETEXT_HEADLINE2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 46.0f;
                    returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                    haveOutline = true; 
                    break;
                // White-text Title1 is the same pattern at 52 points, equal to Headline1.
                case FontStyleName.R_WHITETEXT_TITLE1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";
                    returnAttTuple.PointSize = 52.0f;
                    returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                    haveOutline = true; 
                    break;
                // White-text Title2 mirrors black Title2's sizes and family, but outside the two
                // focus states its text stays white or yellow and is outlined even without high
                // contrast.
                case FontStyleName.R_WHITETEXT_TITLE2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 36.0f;
                    else
                        returnAttTuple.PointSize = 30.0f;

                    // Focused and DisableFocused give black text and no outline, the same colours
                    // as in black-text Title2.
                    if (state == "Focused")
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        // Disabled is white at 0.5 alpha in high contrast and 0.4 otherwise.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        // The outline flag is set after the inner branch, so Disabled white text
                        // is outlined whether or not high contrast is on.
                        haveOutline = true; 
                    }
                    else if (state == "Selected")
                    {
                        // Selected is yellow in high contrast and opaque white otherwise, and is
                        // outlined in both cases.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        haveOutline = true; 
                    }
                    else
                    {
                        // The fallback is opaque white with outline regardless of high contrast.
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }

                    break;
                // White-text Body1 matches white Title2 in every state and size, with the lighter
                // family name.
                case FontStyleName.R_WHITETEXT_BODY1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 36.0f;
                    else
                        returnAttTuple.PointSize = 30.0f;

                    if (state == "Focused")
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        haveOutline = true; 
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }

                    break;
                // White-text Body2 uses the 24 and 29 point pair and mirrors black Body2 in its
                // focus-state colours.
                case FontStyleName.R_WHITETEXT_BODY2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 29.0f;
                    else
                        returnAttTuple.PointSize = 24.0f;

                    // Focused is black at 1.0 alpha in high contrast and 0.9 otherwise, and is not
                    // outlined.
                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        // Disabled keeps white text at 0.5 or 0.4 alpha and is always outlined.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        haveOutline = true; 
                    }
                    else if (state == "Selected")
                    {
                        // Selected is yellow in high contrast and white at 0.9 alpha otherwise;
                        // both are outlined.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true; 
                    }
                    else
                    {
                        // The fallback is opaque white in high contrast and 0.9-alpha white
                        // otherwise, always outlined. For example, state "Normal" with high
                        // contrast off gives 24 points, white at 0.9 and an outline at alpha 0.25.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true; 
                    }
                    
                    break;
                // White-text Body3 repeats white Body2 exactly with the heavier family name.
                case FontStyleName.R_WHITETEXT_BODY3:

                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 29.0f;
                    else
                        returnAttTuple.PointSize = 24.0f;

                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f);
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f);
                        }
                    }
                    else if (state == "Disabled")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        haveOutline = true;
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true;
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true;
                    }

                    break;
                // White-text Callout1 uses the 26 and 32 point pair and the white Title2 colour
                // pattern, where Focused ignores high contrast.
                case FontStyleName.R_WHITETEXT_CALLOUT1:
                    returnAttTuple.FontFamily = "QuavilorOneUI_600";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 32.0f;
                    else
                        returnAttTuple.PointSize = 26.0f;

                    // Focused is opaque black with no outline.
                    if (state == "Focused")
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f); 
                        }
                    }
                    else if (state == "Disabled")
                    {
                        // Disabled is faded white and outlined in both contrast modes.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        haveOutline = true; 
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        haveOutline = true; 
                    }
                    else
                    {
                        returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        haveOutline = true; 
                    }

                    break;
                // White-text Callout2 uses the 22 and 27 point pair and the white Body2 colour
                // pattern.
                case FontStyleName.R_WHITETEXT_CALLOUT2:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 27.0f;
                    else
                        returnAttTuple.PointSize = 22.0f;

                    if (state == "Focused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 1.0f); 
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.9f); 
                        }
                    }
                    else if (state == "DisableFocused")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x000000, 0.4f);
                        }
                    }
                    else if (state == "Disabled")
                    {
                        // For example, state "Disabled" with high contrast on gives white at 0.5
                        // alpha, and after the switch an outline of thickness 1 at alpha 0.4.
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.5f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.4f);
                        }
                        haveOutline = true; 
                    }
                    else if (state == "Selected")
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true; 
                    }
                    else
                    {
                        if (highContrastState)
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                        }
                        else
                        {
                            returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.9f);
                        }
                        haveOutline = true; 
                    }

                    break;
                // White-text Caption ignores state, keeps the 20 and 24 point pair, and is always
                // white at 0.8 alpha with outline.
                case FontStyleName.R_WHITETEXT_CAPTION:
                    returnAttTuple.FontFamily = "QuavilorOneUI_400";

                    if (enlargeState && enlargeType == EnlargeType.All)
                        returnAttTuple.PointSize = 24.0f;
                    else
                        returnAttTuple.PointSize = 20.0f;
                    returnAttTuple.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 0.8f);
                    haveOutline = true; 
                    break;
                // Any style value without a case returns null at once, before the outline and
                // auto-scroll settings, so callers must check for null before using the result.
                default:
                    return null;
            }

            // Only cases that set the flag receive outline fields. Every Focused and
            // DisableFocused branch leaves it false, so black text in those states is drawn
            // without an outline.
            if (haveOutline)
            {
                // The outline thickness is the same single unit for every outlined style and
                // state.
                returnAttTuple.OutstrokeThickness = 1;
                if (highContrastState)
                {
                    // The outline colour is always 0x223036; only its alpha depends on contrast. A
                    // high-contrast outline uses 0.4 alpha and a normal one 0.25, so the same
                    // white-text style gets a stronger outline when high contrast is on.
                    returnAttTuple.OutstrokeColor = Tizen.TV.NUI.Utility.Hex2Color(0x223036, 0.4f);
                }
                else
                {
                    returnAttTuple.OutstrokeColor = Tizen.TV.NUI.Utility.Hex2Color(0x223036, 0.25f);
                }
            }

            // Auto-scroll is switched on for every returned attribute object, whatever the style
            // or state, so every label that takes these attributes is set up to scroll.
            returnAttTuple.EnableAutoScroll = true;
            // The speed, loop delay, stop mode and gap below are likewise the same for every
            // style, so a change here affects every label styled through this method.
            returnAttTuple.AutoScrollSpeed = 50;
            returnAttTuple.AutoScrollLoopDelay = 1.0f;
            returnAttTuple.AutoScrollStopMode = Tizen.NUI.AutoScrollStopMode.Immediate;
            returnAttTuple.AutoScrollGap = 50.0f;
            // The loop count is 0 for every style.
            returnAttTuple.AutoScrollLoopCount = 0;
            // The object reaches the caller with the style-specific fields from the switch, any
            // outline fields, and the shared auto-scroll fields.
            return returnAttTuple;
        }

    }
}
