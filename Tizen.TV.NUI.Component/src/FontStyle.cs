/*
 * Builds a new TextAttributes for a named text style. The style string picks the font family and
 * point size. The state string and the high-contrast flag pick the text color, and a local flag
 * gathered along the way decides whether an outline is added after the switch. Enlarged sizes are
 * used only when enlargement is on and its type is TextOnly. An unknown style name returns null.
 * Every recognized style ends with the same outline step and the same auto-scroll settings, and
 * the lone static method needs no instance or earlier call.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Holds no fields, so each GetAttribute call is independent of every other. The same style can
    /// be asked for again with different flags and yields a separate object.
    /// </summary>
    internal class FontStyle
    {

        /// <summary>
        /// style must exactly match one of the 22 case labels: 11 R_BLACKTEXT_ names and 11
        /// R_WHITETEXT_ names. state is compared with "Focused", "DisableFocused", "Disabled" and
        /// "Selected". Any other value, including the default "Normal" and null, falls to each
        /// inner default branch. The comparisons are the exact, case-sensitive equality that a C#
        /// string switch uses, so "focused" counts as a normal state.
        /// </summary>
        public static TextAttributes GetAttribute(string style, string state = "Normal", bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            // A new object is made on every call and the caller gets the only reference to it, so
            // changing the result never alters what a later call returns.
            TextAttributes textAttributes = new TextAttributes();
            // Only the decision to outline is gathered during the switch; the outline itself is
            // applied once after it. The outline color depends on highContrastState alone, not on
            // the style, so one shared block serves every case. Branches only ever set this to
            // true.
            bool outLined = false;
            // A null style matches no case label and reaches the default branch, which returns
            // null.
            switch (style)
            {
                // DISPLAY ignores both state and enlargement: the size stays 74 no matter what
                // enlargeState or enlargeType say. Only highContrastState changes its color and
                // adds an outline.
                case "R_BLACKTEXT_DISPLAY":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 74.0f;
                    // In the fixed-size BLACKTEXT styles, high contrast replaces the normal color
                    // with 0xFFFFFF and requests an outline. The normal branch leaves outLined
                    // false, so no outstroke is set.
                    if (highContrastState)
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        outLined = true;
                    }
                    else
                    {
                        // DISPLAY and TITLE1 use 0x000000 in normal mode, while HEADLINE1 and
                        // HEADLINE2 use 0x262626.
                        textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                    }
                    break;

                // HEADLINE1 and TITLE1 give the same family and the same 52 point size. They
                // differ only in the normal-mode color: 0x262626 here, 0x000000 for TITLE1.
                case "R_BLACKTEXT_HEADLINE1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 52.0f;
                    if (highContrastState)
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        outLined = true;
                    }
                    else
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                    }
                    break;

                // HEADLINE2 is the only fixed-size style at 46 points; like the other fixed sizes
                // it ignores the enlargement flags.
                case "R_BLACKTEXT_HEADLINE2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 46.0f;
                    if (highContrastState)
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        outLined = true;
                    }
                    else
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                    }
                    break;

                // Unlike TITLE2 below, TITLE1 has no state switch and no enlarged size, so Focused
                // or Disabled callers get the same result as Normal.
                case "R_BLACKTEXT_TITLE1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 52.0f;
                    if (highContrastState)
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        outLined = true;
                    }
                    else
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                    }
                    break;

                // TITLE2 is the first state-driven style. Size and color are chosen independently:
                // the enlargement flags set the size, then state combined with highContrastState
                // sets the color.
                case "R_BLACKTEXT_TITLE2":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    // Both conditions are needed. With enlargeState true but any enlargeType other
                    // than TextOnly the size stays 30, and with enlargeType TextOnly but
                    // enlargeState false it also stays 30. Only the pair true and TextOnly gives
                    // 36. The enlarged value is a fixed literal, not computed from the base size.
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 36.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 30.0f;
                    }

                    // Worked case: state "Normal" with highContrastState false matches no label
                    // and goes to default. That gives 0x262626 at alpha 1.0 with outLined still
                    // false, so the result has no outstroke.
                    switch (state)
                    {
                        // Focused here ignores highContrastState and never requests an outline.
                        // Focused TITLE2 text is 0x000000 at full alpha in both contrast modes.
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        // DisableFocused only changes alpha between modes, 0.5 in high contrast
                        // and 0.4 otherwise, and never outlines. No DisableFocused branch in this
                        // method sets outLined.
                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        // Disabled differs by mode in both color and outline. High contrast gives
                        // 0xFFFFFF at 0.5 with an outline, while normal mode gives 0x262626 at 0.4
                        // with none.
                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        // Selected is the only state that uses 0xFFFF00, and only in high
                        // contrast, where it also requests an outline. Normal mode falls back to
                        // 0x000000 at full alpha, the same as Focused.
                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            break;

                        // Catches "Normal", null and any unlisted state string. High contrast
                        // gives 0xFFFFFF plus outline, normal gives 0x262626 at full alpha.
                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                            }
                            break;
                    }
                    break;

                // BODY1 produces the same sizes (30, or 36 when enlarged) and the same
                // state-to-color table as TITLE2. Only the font family differs.
                case "R_BLACKTEXT_BODY1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 36.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 30.0f;
                    }
                    // Each style carries its own copy of the state table. A color change meant for
                    // several styles has to be repeated in every case that should follow it, or
                    // the styles will drift apart.
                    switch (state)
                    {
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                            }
                            break;
                    }
                    break;

                // BODY2 uses 24 points, or 29 when enlargeState is true and enlargeType is
                // TextOnly.
                case "R_BLACKTEXT_BODY2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 29.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    // In normal mode this table lowers alpha to 0.9 for Focused, Selected and the
                    // default branch, where TITLE2 and BODY1 use 1.0. Disabled and DisableFocused
                    // keep the same values as those styles.
                    switch (state)
                    {
                        // Unlike TITLE2 and BODY1, Focused here depends on contrast: alpha 1.0 in
                        // high contrast, 0.9 otherwise. Neither branch outlines.
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        // Disabled is contrast-dependent: 0xFFFFFF at 0.5 with an outline in high
                        // contrast, 0x262626 at 0.4 without.
                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        // Worked case: state "Selected", highContrastState false, enlargement off.
                        // That gives family _400, 24 points and 0x000000 at 0.9 with no outline.
                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.9f);
                            }
                            break;
                    }
                    break;

                // BODY3 matches BODY2 in sizes (24 or 29) and in every state color. Only the
                // family changes to _600.
                case "R_BLACKTEXT_BODY3":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 29.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    // Same table as BODY2: Focused 1.0 or 0.9, DisableFocused 0.5 or 0.4, Selected
                    // 0xFFFF00 or 0x000000 at 0.9, default 0xFFFFFF or 0x262626 at 0.9.
                    switch (state)
                    {
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.9f);
                            }
                            break;
                    }
                    break;

                // CALLOUT1 uses family _600 and 26 points, or 32 when enlarged. Its state table is
                // the same as TITLE2's, including a Focused color that ignores contrast.
                case "R_BLACKTEXT_CALLOUT1":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 32.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 26.0f;
                    }
                    // Worked case: state "Disabled", highContrastState true, enlargeState true
                    // with TextOnly. That gives 32 points and 0xFFFFFF at 0.5, and outLined
                    // becomes true, so the later block adds a 1-point outstroke of 0x223036 at
                    // alpha 0.4.
                    switch (state)
                    {
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                            }
                            break;
                    }
                    break;

                // CALLOUT2 uses family _400 and 22 points, or 27 when enlarged. Its table follows
                // BODY2 except for the high-contrast DisableFocused color.
                case "R_BLACKTEXT_CALLOUT2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 27.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 22.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        // Here the high-contrast DisableFocused color is 0xFFFFFF at 0.5, whereas
                        // the other BLACKTEXT styles use 0x000000 at 0.5. Neither branch requests
                        // an outline.
                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.4f);
                            }
                            break;

                        // Selected keeps the usual pattern: 0xFFFF00 with an outline in high
                        // contrast, 0x000000 at 0.9 without an outline otherwise.
                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                                outLined = true;
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.9f);
                            }
                            break;
                    }
                    break;

                // CAPTION responds to enlargement (20 becomes 24) but has no state switch, so
                // every state gets the same color. Both modes use alpha 0.8.
                case "R_BLACKTEXT_CAPTION":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 20.0f;
                    }
                    // Only high contrast outlines a BLACKTEXT caption; normal mode gives 0x262626
                    // at 0.8 and leaves outLined false.
                    if (highContrastState)
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.8f);
                        outLined = true;
                    }
                    else
                    {
                        textAttributes.TextColor = Utility.Hex2Color(0x262626, 0.8f);
                    }
                    break;

                // In the fixed-size WHITETEXT styles, text color and outline are unconditional;
                // highContrastState still matters later for the outline alpha. Worked case:
                // R_WHITETEXT_DISPLAY with highContrastState false gives 74 points and 0xFFFFFF at
                // 1.0, plus an outstroke of thickness 1 in 0x223036 at alpha 0.25.
                case "R_WHITETEXT_DISPLAY":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 74.0f;
                    textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                    outLined = true;
                    break;

                // Same family and size as R_BLACKTEXT_HEADLINE1. The color is always 0xFFFFFF and
                // the outline is always requested.
                case "R_WHITETEXT_HEADLINE1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 52.0f;
                    textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                    outLined = true;
                    break;

                // Same size as the BLACKTEXT HEADLINE2; the outline is requested in both contrast
                // modes.
                case "R_WHITETEXT_HEADLINE2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 46.0f;
                    textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                    outLined = true;
                    break;

                // Like R_WHITETEXT_HEADLINE1 in every attribute, giving 52 points with an
                // unconditional outline.
                case "R_WHITETEXT_TITLE1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    textAttributes.PointSize = 52.0f;
                    textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                    outLined = true;
                    break;

                // WHITETEXT_TITLE2 keeps BLACKTEXT TITLE2's family and sizes. Focused and
                // DisableFocused give the same dark colors without outline. Disabled, Selected and
                // default differ: they use light colors and request an outline in both contrast
                // modes.
                case "R_WHITETEXT_TITLE2":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 36.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 30.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        // Disabled gives 0xFFFFFF in both modes, at alpha 0.5 in high contrast and
                        // 0.4 otherwise.
                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            // Placed after the if/else so the outline applies in both contrast
                            // modes; moving it into one branch would drop the outline in the other
                            // mode.
                            outLined = true;
                            break;

                        // High contrast gives 0xFFFF00, normal mode 0xFFFFFF at full alpha. The
                        // outline follows either way.
                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            outLined = true;
                            break;

                        // Color is identical in both modes here; high contrast only raises the
                        // outline alpha from 0.25 to 0.4 in the block after the switch.
                        default:
                            textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_BODY1 has the same sizes and state table as WHITETEXT_TITLE2. Only the
                // family is _400 instead of _600.
                case "R_WHITETEXT_BODY1":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 36.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 30.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            outLined = true;
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            outLined = true;
                            break;

                        default:
                            textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_BODY2 uses 24 or 29 points. In normal mode, Focused, Selected and
                // default use alpha 0.9 rather than 1.0.
                case "R_WHITETEXT_BODY2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 29.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    switch (state)
                    {
                        // Focused depends on contrast here, alpha 1.0 or 0.9, and like every
                        // Focused branch it leaves outLined unchanged.
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            outLined = true;
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;

                        // Unlike the WHITETEXT TITLE2 and BODY1 defaults, this default depends on
                        // contrast. High contrast gives 0xFFFFFF at 1.0, normal mode 0xFFFFFF at
                        // 0.9, and both request an outline.
                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_BODY3 copies the WHITETEXT_BODY2 table and sizes exactly, with family
                // _600.
                case "R_WHITETEXT_BODY3":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 29.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        // Disabled is 0xFFFFFF at 0.5 in high contrast and 0.4 otherwise, outlined
                        // in both modes.
                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            outLined = true;
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_CALLOUT1 uses family _600 and 26 or 32 points, with the same state
                // table as WHITETEXT_TITLE2.
                case "R_WHITETEXT_CALLOUT1":
                    textAttributes.FontFamily = "QuavilorOneUI_600";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 32.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 26.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            break;

                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            outLined = true;
                            break;

                        // Worked case: state "Selected", highContrastState false. That gives
                        // 0xFFFFFF at 1.0 with outLined true, which leads to an outstroke of
                        // 0x223036 at alpha 0.25.
                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            outLined = true;
                            break;

                        default:
                            textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_CALLOUT2 uses family _400 and 22 or 27 points. Its table follows
                // WHITETEXT_BODY2 except for DisableFocused in high contrast.
                case "R_WHITETEXT_CALLOUT2":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 27.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 22.0f;
                    }
                    switch (state)
                    {
                        case "Focused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.9f);
                            }
                            break;

                        // In high contrast DisableFocused is 0xFFFFFF at 0.5, while normal mode is
                        // 0x000000 at 0.4. Neither branch outlines, matching every other
                        // DisableFocused branch.
                        case "DisableFocused":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0x000000, 0.4f);
                            }
                            break;

                        case "Disabled":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.5f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.4f);
                            }
                            outLined = true;
                            break;

                        case "Selected":
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;

                        default:
                            if (highContrastState)
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                            }
                            else
                            {
                                textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
                            }
                            outLined = true;
                            break;
                    }
                    break;

                // WHITETEXT_CAPTION has no state switch. Enlargement moves 20 to 24, and the color
                // is 0xFFFFFF at 0.8 with an outline in both contrast modes.
                case "R_WHITETEXT_CAPTION":
                    textAttributes.FontFamily = "QuavilorOneUI_400";
                    if (enlargeState && enlargeType == EnlargeType.TextOnly)
                    {
                        textAttributes.PointSize = 24.0f;
                    }
                    else
                    {
                        textAttributes.PointSize = 20.0f;
                    }
                    textAttributes.TextColor = Utility.Hex2Color(0xFFFFFF, 0.8f);
                    outLined = true;
                    break;

                // An unrecognized or null style returns null at once, skipping the outline and
                // auto-scroll steps below. Callers must test the result before using it.
                default:
                    return null;
            }

            // Runs only when a branch above requested it. When outLined is false, the outstroke
            // properties are not touched and keep whatever a new TextAttributes holds. Worked
            // case: R_BLACKTEXT_BODY1 in state "Selected" with highContrastState true gives
            // thickness 1 and 0x223036 at alpha 0.4.
            if (outLined)
            {
                textAttributes.OutstrokeThickness = 1;
                // highContrastState is read again here whatever the style. The fixed WHITETEXT
                // styles, whose text color ignores contrast, still get the stronger 0.4 outline
                // alpha in high contrast.
                if (highContrastState)
                {
                    textAttributes.OutstrokeColor = Utility.Hex2Color(0x223036, 0.4f);
                }
                else
                {
                    textAttributes.OutstrokeColor = Utility.Hex2Color(0x223036, 0.25f);
                }
            }

            // Enable Auto Scrolling
            textAttributes.EnableAutoScroll = true;
            // Set Auto Scrolling Speed
            textAttributes.AutoScrollSpeed = 50;
            // Set Auto Scrolling Looping Delay
            textAttributes.AutoScrollLoopDelay = 1.0f;
            // Set Auto Scrolling Stop Mode
            textAttributes.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            // Set Auto Scrolling Gap
            textAttributes.AutoScrollGap = 50.0f;
            // Set Auto Scrolling To Infinite Loop
            textAttributes.AutoScrollLoopCount = 0;

            // Every non-null result carries the same auto-scroll settings whatever the style,
            // state or flags; only font, size, color and outline vary.
            return textAttributes;
        }
    }
}
