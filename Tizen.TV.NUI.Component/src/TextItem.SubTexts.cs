/*
 * Lays out a TextItem's main text and its two sub-text labels. Widths taken by the main icon, the
 * information icons and the check box are subtracted from the configured sizes, and each label's x
 * is placed after those elements. StyleTypeState picks the formula in every size and position
 * step. Values set on the item, such as mainIconSize, mainTextOccupyRatio and subText1Content, win
 * over the textItemAttrs defaults. The steps share fields and must run in order:
 * ApplyMainTextPosition stores mainTextPosX for SubText1PosX, and ApplySubText1Size and
 * ApplySubText1Position store subText1Width and subText1PosX, which ApplySubText2Position reads
 * for WhiteMultiline02.
 */
#define TV_NUI_INFO

using System.Diagnostics.CodeAnalysis;

using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        /// <summary>
        /// Returns the main icon's width plus the gap after it, or 0 when the state puts no icon
        /// before the text. For example, an icon 60 wide with a gap of 20 gives 80.
        /// </summary>
        private float UsedSpaceByMainIcon(TypeState state)
        {
            float usedSpace = 0.0f;
            // The first group of states counts the icon only when isMainIconEnabled is set:
            // Singleline01, 01_Expand, 03, 05 and 06, and Multiline01 or 01_Expand with a small
            // icon. The second group always counts it: Singleline02, 02_Expand and 04, Multiline01
            // or 01_Expand with a large icon, Multiline02 and Multiline03.
            if ((isMainIconEnabled && (state == TypeState.WhiteSingleline01 || state == TypeState.WhiteSingleline01_Expand || state == TypeState.WhiteSingleline03 || state == TypeState.WhiteSingleline05 || state == TypeState.WhiteSingleline06 || ((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)))
                || state == TypeState.WhiteSingleline02 || state == TypeState.WhiteSingleline02_Expand || state == TypeState.WhiteSingleline04 || ((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large) || state == TypeState.WhiteMultiline02 || state == TypeState.WhiteMultiline03)
            {
                float siblingGap = 0.0f;

                // Layouts that put the large icon beside several text rows use siblingGap2; every
                // other counted state uses siblingGap. A null gap counts as 0.
                if (((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large) || state == TypeState.WhiteMultiline02 || state == TypeState.WhiteMultiline03)
                {
                    if (textItemAttrs.siblingGap2 != null)
                    {
                        siblingGap = textItemAttrs.siblingGap2.Value;
                    }
                }
                else if (textItemAttrs.siblingGap != null)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                // The icon width set on the item wins over the style's MainIconAttrs size. When
                // neither is set, the result stays 0 and the gap is dropped too.
                if (mainIconSize != null)
                {
                    float mainIconWidth = mainIconSize.Width;
                    usedSpace = mainIconWidth + siblingGap;
                    TNLog.I($"mainIconSize != null, mainIconWidth = {mainIconWidth}, siblingGap = {siblingGap}, usedSpace = {usedSpace}");
                }
                else if (textItemAttrs.MainIconAttrs != null && textItemAttrs.MainIconAttrs.Size != null)
                {
                    float mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                    usedSpace = mainIconWidth + siblingGap;
                    TNLog.I($"MainIconAttrs != null, mainIconWidth = {mainIconWidth}, siblingGap = {siblingGap}, usedSpace = {usedSpace}");
                }
            }

            return usedSpace;
        }

        /// <summary>
        /// Returns the width taken by the row of information icons: the sum of their widths plus
        /// the gaps between and before them. A null or empty informationIconArray yields 0.
        /// </summary>
        private float UsedSpaceByInformationIcon(TypeState state)
        {
            float usedSpace = 0.0f;

            if (informationIconArray != null)
            {
                int iconArrayLength = informationIconArray.Length;
                TNLog.I($"iconArrayLength = {iconArrayLength}, state = {state}");

                if (iconArrayLength <= 0)
                {
                    return usedSpace;
                }

                float siblingGap = 0.0f;
                if (textItemAttrs.siblingGap != null)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                float informationGap = 0.0f;
                if (textItemAttrs.informationGap != null)
                {
                    informationGap = textItemAttrs.informationGap.Value;
                }

                // In these single-line states each icon is paired with one informationGap, so n
                // icons add n gaps. For example, 3 icons 40 wide with informationGap 10 give 30 +
                // 120 = 150.
                if (state == TypeState.WhiteSingleline01 || state == TypeState.WhiteSingleline01_Expand || state == TypeState.WhiteSingleline03)
                {
                    usedSpace += iconArrayLength * informationGap;
                }
                else if (state == TypeState.WhiteSingleline02 || state == TypeState.WhiteSingleline02_Expand || state == TypeState.WhiteSingleline04 || state == TypeState.WhiteSingleline05 || state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand || state == TypeState.WhiteMultiline02 || state == TypeState.WhiteMultiline03)
                {
                    usedSpace += siblingGap + (iconArrayLength - 1) * informationGap;
                }

                TNLog.I($"widthUsed = {usedSpace}");

                // Widths come from IconAttributesArray at the same index i, not from the icon
                // objects. When that array is non-null it needs at least iconArrayLength entries.
                // An entry with no size adds nothing.
                for (int i=0 ; i < iconArrayLength ; i++)
                {
                    if (textItemAttrs.InformationIconAttrs != null && textItemAttrs.InformationIconAttrs.IconAttributesArray != null && textItemAttrs.InformationIconAttrs.IconAttributesArray[i] != null && textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                    {
                        float width = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Width;
                        usedSpace += width;
                        TNLog.I($"i = {i}, width = {width}, usedSpace = {usedSpace}");
                    }
                }
            }

            return usedSpace;
        }

        /// <summary>
        /// Sets the main text position to the configured X plus the space taken by the main icon
        /// and the check box, with Y taken unchanged. For example, a configured X of 30 and an
        /// offset of 80 give 110.
        /// </summary>
        private void ApplyMainTextPosition()
        {
            if (mainText == null || textItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            float offsetX = 0.0f;
            TypeState typeState = StyleTypeState();
            TNLog.I("Apply MainText Position, typeState = " + typeState);

            // default(TypeState) is the enum's zero value. When the style resolves to it, no
            // offset is added and the configured X is used as is.
            if (typeState != default(TypeState))
            {
                offsetX = MainIconWidthUsed(typeState) + UsedSpaceByCheckBox();
                TNLog.I("offsetX = " + offsetX);
            }

            float x = 0.0f;
            float y = 0.0f;
            if (textItemAttrs.MainTextAttrs.Position != null)
            {
                x = textItemAttrs.MainTextAttrs.Position.X;
                y = textItemAttrs.MainTextAttrs.Position.Y;
                TNLog.I($"MainTextAttrs.Position, x = {x}, y = {y}");
            }

            x += offsetX;
            // Stored as the left-to-right x, before any RTL relayout. SubText1PosX reads it to
            // place sub-text 1 right after the main text.
            mainTextPosX = x;
            TNLog.I($"result Position, x = {x}, y = {y}");

            mainText.Position = new Position(x, y, 0.0f);

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutMainText();
            }
        }

        /// <summary>
        /// Does nothing unless the style defines SubText1Attrs. Size runs before position and
        /// content, and scrolling runs last, because UpdateSubText1Scroll compares the rendered
        /// natural width with the width just applied.
        /// </summary>
        private void ApplySubText1()
        {
            if (textItemAttrs.SubText1Attrs == null)
            {
                return;
            }

            InitializeSubText1();

            TNLog.I("Apply SubText1");
            ApplySubText1Size();
            ApplySubText1Position();
            ApplySubText1Content();
            ApplySubText1CommonAttrs();
            UpdateSubText1Scroll();
        }

        /// <summary>
        /// Starts from the configured size and, depending on the style state, narrows the width to
        /// leave room for icons, the check box or the main text's share of the row. Height is never
        /// adjusted.
        /// </summary>
        private void ApplySubText1Size()
        {
            if (subText1 == null || textItemAttrs.SubText1Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 Size");

            float width = 0.0f;
            float height = 0.0f;

            if (textItemAttrs.SubText1Attrs.Size != null)
            {
                width = textItemAttrs.SubText1Attrs.Size.Width;
                height = textItemAttrs.SubText1Attrs.Size.Height;
                TNLog.I($"SubText1Attrs.Size, width = {width}, height = {height}");
            }

            float offsetWidth = 0.0f;
            TypeState typeState = StyleTypeState();
            // In these single-line states sub-text 1 shares the row with the main text and gets
            // the share the main text does not take. mainTextOccupyRatio wins over textAreaRatio,
            // and the ratio falls back to 0, which means the full remaining width. For example, a
            // width of 1000, an offset of 200 and a ratio of 0.6 give 800 * 0.4 = 320.
            if (typeState == TypeState.WhiteSingleline03 || typeState == TypeState.WhiteSingleline04 || typeState == TypeState.WhiteSingleline05)
            {
                offsetWidth = UsedSpaceForStyle(typeState);

                float ratio = 0.0f;
                if (mainTextOccupyRatio != null)
                {
                    ratio = mainTextOccupyRatio.Value;
                }
                else if (textItemAttrs.textAreaRatio != null)
                {
                    ratio = textItemAttrs.textAreaRatio.Value;
                }
                TNLog.I($"offsetWidth = {offsetWidth}, ratio = {ratio}");
                width = (width - offsetWidth) * (1.0f - ratio);
            }
            else if (((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large) || typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
            {
                offsetWidth = UsedSpaceForStyle2(typeState);
                TNLog.I($"WhiteMultiline01 || WhiteMultiline01_Expand || WhiteMultiline02 || WhiteMultiline03, offsetWidth = {offsetWidth}");

                if (typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand || typeState == TypeState.WhiteMultiline03)
                {
                    width -= offsetWidth;
                }
                else if (typeState == TypeState.WhiteMultiline02)
                {
                    float ratio = 1.0f;
                    if (textItemAttrs.textAreaRatio != null)
                    {
                        ratio = textItemAttrs.textAreaRatio.Value;
                    }
                    width = (width - offsetWidth) * ratio;
                }
                // subText1Width is only updated in this branch. ApplySubText2Position uses it for
                // Multiline02 to start sub-text 2 after sub-text 1.
                subText1Width = width;
            }
            else if ((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
            {
                offsetWidth = UsedSpaceByInformationIcon(typeState) + UsedSpaceByCheckBox();
                width = width - offsetWidth;
            }
            TNLog.I($"result Size, width = {width}, height = {height}");
            // The cast to int drops fractions, so a width of 320.7 becomes 320.
            subText1.Size2D = new Tizen.NUI.Size2D((int)width, (int)height);
        }

        /// <summary>
        /// Total horizontal space taken by the main icon, the check box and the information icons
        /// for the given state.
        /// </summary>
        private float UsedSpaceForStyle2(TypeState state)
        {
            float usedSpace = 0.0f;
            usedSpace = UsedSpaceByMainIcon(state);
            usedSpace += UsedSpaceByCheckBox();
            usedSpace += UsedSpaceByInformationIcon(state);
            return usedSpace;
        }

        /// <summary>
        /// Uses the configured position. In the listed states the X is replaced by the computed one
        /// and kept in subText1PosX, while Y always comes from the style.
        /// </summary>
        private void ApplySubText1Position()
        {
            if (subText1 == null || textItemAttrs.SubText1Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 Position");

            float x = 0.0f;
            float y = 0.0f;
            if (textItemAttrs.SubText1Attrs.Position != null)
            {
                x = textItemAttrs.SubText1Attrs.Position.X;
                y = textItemAttrs.SubText1Attrs.Position.Y;
            }

            TypeState typeState = StyleTypeState();
            if (typeState == TypeState.WhiteSingleline03 || typeState == TypeState.WhiteSingleline04 || typeState == TypeState.WhiteSingleline05 ||
                typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand || typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
            {
                x = SubText1PosX(typeState);
                subText1PosX = x;
            }

            TNLog.I($"result Position, x = {x}, y = {y}");
            subText1.Position = new Position(x, y, 0.0f);

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubText1();
            }
        }

        /// <summary>
        /// Computes sub-text 1's left edge for the state. States outside the three branches return
        /// 0.
        /// </summary>
        private float SubText1PosX(TypeState state)
        {
            float x = 0.0f;
            float siblingGap = 0.0f;

            // In single-line layouts sub-text 1 follows the main text, so this needs mainTextPosX
            // from ApplyMainTextPosition and the current mainTextWidth. For example, 110 + 400 +
            // 16 gives 526.
            if (state == TypeState.WhiteSingleline03 || state == TypeState.WhiteSingleline04 || state == TypeState.WhiteSingleline05)
            {
                if (textItemAttrs.mainSubTextGap != null)
                {
                    siblingGap = textItemAttrs.mainSubTextGap.Value;
                }
                x = mainTextPosX + mainTextWidth + siblingGap;
            }
            else if (((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large) || state == TypeState.WhiteMultiline02 || state == TypeState.WhiteMultiline03)
            {
                // In these multi-line layouts the text starts after the parent gap, the main icon,
                // siblingGap2 and the check box. For example, 24 + 60 + 16 + 0 gives 100.
                float parent = 0.0f;
                if (textItemAttrs.parentGap != null)
                {
                    parent = textItemAttrs.parentGap.Value;
                }

                float sibling2 = 0.0f;
                if (textItemAttrs.siblingGap2 != null)
                {
                    sibling2 = textItemAttrs.siblingGap2.Value;
                }

                // The icon width is counted here whether or not isMainIconEnabled is set.
                float mainIconWidth = 0.0f;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                }
                else if (textItemAttrs.MainIconAttrs != null)
                {
                    if (textItemAttrs.MainIconAttrs.Size != null)
                    {
                        mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                    }
                }
                x = parent + mainIconWidth + sibling2 + UsedSpaceByCheckBox();
            }
            else if ((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
            {
                // With a small icon the text is not shifted past the icon, only past the parent
                // gap and the check box.
                float parent = 0.0f;
                if (textItemAttrs.parentGap != null)
                {
                    parent = textItemAttrs.parentGap.Value;
                }
                x = parent + UsedSpaceByCheckBox();
            }
            return x;
        }

        /// <summary>
        /// Copies alignment and background color from SubText1Attrs when present, then applies the
        /// remaining text attributes. A subText1Style is used in place of ApplyAttributes, never
        /// together with it.
        /// </summary>
        private void ApplySubText1CommonAttrs()
        {
            if (textItemAttrs.SubText1Attrs == null || subText1 == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 FontStyle");

            if (textItemAttrs.SubText1Attrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = textItemAttrs.SubText1Attrs.HorizontalAlignment.Value;
                TNLog.I("hAlign = " + hAlign);
                subText1.HorizontalAlignment = hAlign;
            }

            if (textItemAttrs.SubText1Attrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.SubText1Attrs.VerticalAlignment);
                subText1.VerticalAlignment = textItemAttrs.SubText1Attrs.VerticalAlignment ?? subText1.VerticalAlignment;
            }

            if (textItemAttrs.SubText1Attrs.BackgroundColor != null)
            {
                float r = textItemAttrs.SubText1Attrs.BackgroundColor.R;
                float g = textItemAttrs.SubText1Attrs.BackgroundColor.G;
                float b = textItemAttrs.SubText1Attrs.BackgroundColor.B;
                float a = textItemAttrs.SubText1Attrs.BackgroundColor.A;
                TNLog.I($"BackgroundColor, r = {r}, g = {g}, b = {b}, a = {a}");
                // Builds a new Color from the style's components, so later changes to the style
                // object do not reach the label.
                subText1.BackgroundColor = new Tizen.NUI.Color(r, g, b, a);
            }

            if (textItemAttrs.subText1Style != null)
            {
                ApplySubText1WithStyle();
            }
            else
            {
                ApplyAttributes(subText1, textItemAttrs.SubText1Attrs);
            }
        }

        /// <summary>
        /// Auto-scroll turns on only when the item is focused and the text's natural width exceeds
        /// the label width, for example 450 against 320. When sliding is disabled this returns
        /// without touching EnableAutoScroll, so any earlier value stays.
        /// </summary>
        private void UpdateSubText1Scroll()
        {
            if (subText1 == null || isSubTextSlidingEnabled == false)
            {
                return;
            }

            bool enlargeState = false;
            bool highContrastState = false;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState != null)
                {
                    enlargeState = textItemAttrs.enlargeState.Value;
                }

                if (textItemAttrs.highContrastState != null)
                {
                    highContrastState = textItemAttrs.highContrastState.Value; ;
                }
            }

            // Enlarge and high-contrast modes always turn scrolling off, whatever the focus or
            // text length.
            if (enlargeState || highContrastState)
            {
                subText1.EnableAutoScroll = false;
                return;
            }

            TNLog.I("subText1.Text = " + subText1.Text + ", isFocused = " + isFocused);

            float naturalWidth = subText1.NaturalSize2D.Width;
            float settingWidth = subText1.SizeWidth;

            TNLog.I($"naturalWidth = {naturalWidth}, settingWidth = {settingWidth}");

            if (isFocused)
            {
                if (naturalWidth > settingWidth)
                {
                    subText1.EnableAutoScroll = true;
                }
                else
                {
                    subText1.EnableAutoScroll = false;
                }
            }
            else
            {
                subText1.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Text set on the item wins over the style's default text. If both are null, the label
        /// keeps its current text.
        /// </summary>
        private void ApplySubText1Content()
        {
            if (subText1 == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 content");
            if (subText1Content != null)
            {
                TNLog.I("subText1Content = " + subText1Content);
                subText1.Text = subText1Content;
            }
            else if (textItemAttrs.SubText1Attrs != null && textItemAttrs.SubText1Attrs.Text != null)
            {
                string content = textItemAttrs.SubText1Attrs.Text;
                TNLog.I("SubText1Attrs.Text = " + content);
                subText1.Text = content;
            }
        }

        /// <summary>
        /// Same sequence as ApplySubText1. It must run after ApplySubText1 in the same pass,
        /// because the Multiline02 position reads subText1PosX and subText1Width, which would
        /// otherwise be stale.
        /// </summary>
        private void ApplySubText2()
        {
            if (textItemAttrs.SubText2Attrs == null)
            {
                return;
            }

            InitializeSubText2();

            TNLog.I("Apply SubText2");
            ApplySubText2Size();
            ApplySubText2Position();
            ApplySubText2Content();
            ApplySubText2CommonAttrs();
            UpdateSubText2Scroll();
        }

        /// <summary>
        /// Only Multiline02 and Multiline03 change the configured width; other states use it as
        /// given.
        /// </summary>
        private void ApplySubText2Size()
        {
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText2 Size");

            float width = 0.0f;
            float height = 0.0f;

            if (textItemAttrs.SubText2Attrs.Size != null)
            {
                width = textItemAttrs.SubText2Attrs.Size.Width;
                height = textItemAttrs.SubText2Attrs.Size.Height;
                TNLog.I($"SubText2Attrs.Size, width = {width}, height = {height}");
            }

            float offsetWidth = 0.0f;
            TypeState typeState = StyleTypeState();
            // Multiline02 takes the share that sub-text 1 leaves, (width - offset) * (1 - ratio).
            // With no textAreaRatio the ratio defaults to 1, giving a width of 0. For example,
            // 1000 minus 200 at 0.6 gives 320.
            if (typeState == TypeState.WhiteMultiline02)
            {
                offsetWidth = UsedSpaceForStyle2(typeState);
                TNLog.I($"offsetWidth = {offsetWidth}");

                float ratio = 1.0f;
                if (textItemAttrs.textAreaRatio != null)
                {
                    ratio = textItemAttrs.textAreaRatio.Value;
                }
                width = (width - offsetWidth) * (1.0f - ratio);
                TNLog.I($"ratio = {ratio}, width = {width}");
            }
            else if (typeState == TypeState.WhiteMultiline03)
            {
                offsetWidth = UsedSpaceByMainIcon(typeState) + UsedSpaceByCheckBox();
                TNLog.I($"offsetWidth = {offsetWidth}, width = {width}");
                width -= offsetWidth;
            }

            TNLog.I($"result Size, width = {width}, height = {height}");
            subText2.Size2D = new Tizen.NUI.Size2D((int)width, (int)height);
        }

        /// <summary>
        /// Places sub-text 2 from the configured position, with X replaced for the two multi-line
        /// states, then relays it out for right-to-left layouts.
        /// </summary>
        private void ApplySubText2Position()
        {
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText2 Position");

            float x = 0.0f;
            float y = 0.0f;
            if (textItemAttrs.SubText2Attrs.Position != null)
            {
                x = textItemAttrs.SubText2Attrs.Position.X;
                y = textItemAttrs.SubText2Attrs.Position.Y;
                TNLog.I($"SubText2Attrs.Position, x = {x}, y = {y}");
            }

            TypeState typeState = StyleTypeState();
            // Sub-text 2 sits right after sub-text 1 on the same row. For example, 100 + 480 + 20
            // gives 600.
            if (typeState == TypeState.WhiteMultiline02)
            {
                float siblingGap = 0.0f;
                if (textItemAttrs.siblingGap != null)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }
                x = subText1PosX + subText1Width + siblingGap;
            }
            else if (typeState == TypeState.WhiteMultiline03)
            {
                float parent = 0.0f;
                if (textItemAttrs.parentGap != null)
                {
                    parent = textItemAttrs.parentGap.Value;
                }

                float sibling2 = 0.0f;
                if (textItemAttrs.siblingGap2 != null)
                {
                    sibling2 = textItemAttrs.siblingGap2.Value;
                }

                float mainIconWidth = 0.0f;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                }
                else if (textItemAttrs.MainIconAttrs != null)
                {
                    if (textItemAttrs.MainIconAttrs.Size != null)
                    {
                        mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                    }
                }
                x = parent + mainIconWidth + sibling2 + UsedSpaceByCheckBox();
            }

            TNLog.I($"result Position, x = {x}, y = {y}");
            subText2.Position = new Position(x, y, 0.0f);

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubText2();
            }
        }
    }
}
