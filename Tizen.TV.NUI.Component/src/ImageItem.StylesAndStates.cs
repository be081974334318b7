/*
 * Applies the ImageItem attribute sets to its child views: the second sub text, the information
 * icons and the sub icon. It also reacts to focus, selection and enabled changes, and lays out the
 * sub text and sub icon for the WhiteMultiline03 type. Each Apply method first asks StyleTypeState
 * for the current type and returns early for types that lack that child. Otherwise it creates the
 * child through its Initialize call and copies each non-null attribute onto it, so unset
 * attributes leave the view's current value. Values held on the item, such as subText2Content,
 * subIconURL and informationIconURLArray, take precedence over texts and URLs in the attributes.
 * Layouts are computed left to right and, when uiDirection is RTL, handed to a Relayout call as
 * the final step.
 */
using Tizen.System;
using Tizen.NUI;
using NUIBase = Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class ImageItem : Control
    {
    /// <summary>
    /// Sets up the second sub text from imageItemAttrs.SubText2Attrs. The five listed types have no
    /// second sub text, so for them nothing is created or changed.
    /// </summary>
    private void ApplySubText2()
    {
        TypeState state = StyleTypeState();
        TNLog.I("state = " + state, "ApplySubText2");
        if (state == ImageItem.TypeState.WhiteSingleline01
        || state == ImageItem.TypeState.WhiteSingleline02
        || state == ImageItem.TypeState.WhiteMultiline01
        || state == ImageItem.TypeState.WhiteMultiline03
        || state == ImageItem.TypeState.WhiteMultiline04) {
            return;
        }

        // Creation happens before the null check below. If the child is still missing after this
        // call, or the attributes are missing, the method ends without touching anything.
        InitializeSubText2();

        if (imageItemAttrs.SubText2Attrs == null || subText2 == null) {
             return;
        }

        TNLog.I("Apply SubText2", "ApplySubText2");
        // A single Size wins over the per-state size array. The array is indexed by
        // SubImageState(), so its entries must follow the integer values of EnableSubImageState,
        // and a missing entry keeps the current size. The int casts truncate, so a width of 120.9
        // becomes 120.
        if (imageItemAttrs.SubText2Attrs.Size != null) {
            float width = imageItemAttrs.SubText2Attrs.Size.Width;
            float height = imageItemAttrs.SubText2Attrs.Size.Height;
            TNLog.I("Size, width= " + width + ", height = " + height, "ApplySubText2");
            subText2.Size2D = new Size2D((int)width, (int)height);
        } else {
            if (imageItemAttrs.SubText2Attrs.size != null) {
                if (imageItemAttrs.SubText2Attrs.size[(int)SubImageState()] != null) {
                float width = imageItemAttrs.SubText2Attrs.size[(int)SubImageState()].Width;
                float height = imageItemAttrs.SubText2Attrs.size[(int)SubImageState()].Height;
                TNLog.I("size, width= " + width + ", height = " + height, "ApplySubText2");
                subText2.Size2D = new Size2D((int)width, (int)height);
                }
            }
        }

        // Position follows the same rule as size: the single Position comes first, then the entry
        // of position chosen by whether the sub image is shown. Z is always 0.
        if (imageItemAttrs.SubText2Attrs.Position != null) {
            float x = imageItemAttrs.SubText2Attrs.Position.X;
            float y = imageItemAttrs.SubText2Attrs.Position.Y;
            TNLog.I("SubText2Attrs.Position, x = " + x + ", y = " + y, "ApplySubText2");
            subText2.Position = new Position(x,y, 0f);
        } else {
            if (imageItemAttrs.SubText2Attrs.position != null) {
                if (imageItemAttrs.SubText2Attrs.position[(int)SubImageState()] != null) {
                float x = imageItemAttrs.SubText2Attrs.position[(int)SubImageState()].X;
                float y = imageItemAttrs.SubText2Attrs.position[(int)SubImageState()].Y;
                TNLog.I("position, x= " + x + ", y = " + y, "ApplySubText2");
                subText2.Position = new Position(x,y, 0f);
                }
            }
        }

        if (imageItemAttrs.SubText2Attrs.BackgroundColor != null) {
            float r = imageItemAttrs.SubText2Attrs.BackgroundColor.R;
            float g = imageItemAttrs.SubText2Attrs.BackgroundColor.G;
            float b = imageItemAttrs.SubText2Attrs.BackgroundColor.B;
            float a = imageItemAttrs.SubText2Attrs.BackgroundColor.A;
            TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a, "ApplySubText2");
            subText2.BackgroundColor = new NUIBase.Color(r,g,b,a);
        }

        if (imageItemAttrs.SubText2Attrs.VerticalAlignment != null) {
            TNLog.I("VerticalAlign = " + imageItemAttrs.SubText2Attrs.VerticalAlignment, "ApplySubText2");
            subText2.VerticalAlignment = imageItemAttrs.SubText2Attrs.VerticalAlignment ?? subText2.VerticalAlignment;
        }

        if (imageItemAttrs.SubText2Attrs.HorizontalAlignment != null) {
            HorizontalAlignment hAlign = imageItemAttrs.SubText2Attrs.HorizontalAlignment.Value;
            TNLog.I("hAlign = " + hAlign, "ApplySubText2");
            subText2.HorizontalAlignment = hAlign;
        }

        // The text comes from subText2Content, then the attribute Text, then an empty string. When
        // neither is set, text left from an earlier call is cleared.
        if (subText2Content != null) {
            TNLog.I("subText2Content = " + subText2Content, "ApplySubText2");
            subText2.Text = subText2Content;
        } else {
            if (imageItemAttrs.SubText2Attrs.Text != null) {
            TNLog.I("Text = " + imageItemAttrs.SubText2Attrs.Text, "ApplySubText2");
            subText2.Text = imageItemAttrs.SubText2Attrs.Text;
            } else {
            TNLog.I("subText2.Text == string.Empty", "ApplySubText2");
            subText2.Text = string.Empty;
            }
        }

        // Raises the label above its siblings in drawing order.
        subText2.RaiseToTop();

        // When a text style is set, colour, font, point size and outline come from
        // ApplySubText2AttrsByStyle, and the explicit attributes below are ignored.
        if (imageItemAttrs.subText2Style != null) {
            ApplySubText2AttrsByStyle();
        } else {
            if (imageItemAttrs.SubText2Attrs.TextColor != null) {
                float r = imageItemAttrs.SubText2Attrs.TextColor.R;
                float g = imageItemAttrs.SubText2Attrs.TextColor.G;
                float b = imageItemAttrs.SubText2Attrs.TextColor.B;
                float a = imageItemAttrs.SubText2Attrs.TextColor.A;
                TNLog.I("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a, "ApplySubText2");
                subText2.TextColor = new NUIBase.Color(r,g,b,a);
            }

            if (imageItemAttrs.SubText2Attrs.FontFamily != null) {
                TNLog.I("FontFamily = " + imageItemAttrs.SubText2Attrs.FontFamily, "ApplySubText2");
                subText2.FontFamily = imageItemAttrs.SubText2Attrs.FontFamily;
            }

            if (imageItemAttrs.SubText2Attrs.PointSize != null) {
                TNLog.I("PointSize = " + imageItemAttrs.SubText2Attrs.PointSize, "ApplySubText2");
                subText2.PointSize = imageItemAttrs.SubText2Attrs.PointSize.Value;
            }

            // Thickness defaults to 0 and is only used when an outline colour is given.
            int thickness = 0;
            if (imageItemAttrs.SubText2Attrs.OutstrokeThickness != null) {
                thickness = imageItemAttrs.SubText2Attrs.OutstrokeThickness.Value;
            }

            // With a colour, the outline map is rebuilt with "color" and "width" keys. Without
            // one, an outline left by an earlier call is cleared and written back, while an
            // already empty outline is left alone.
            if (imageItemAttrs.SubText2Attrs.OutstrokeColor != null) {
                float r = imageItemAttrs.SubText2Attrs.OutstrokeColor.R;
                float g = imageItemAttrs.SubText2Attrs.OutstrokeColor.G;
                float b = imageItemAttrs.SubText2Attrs.OutstrokeColor.B;
                float a = imageItemAttrs.SubText2Attrs.OutstrokeColor.A;
                TNLog.I("OutstrokeColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a + ", thickness = " + thickness, "ApplySubText2");
                PropertyMap outlineMap = new PropertyMap();
                outlineMap.Add("color", new PropertyValue(new NUIBase.Color(r, g, b, a)));
                outlineMap.Add("width", new PropertyValue(thickness));
                subText2.Outline = outlineMap;
            } else {
                PropertyMap outlineMap = subText2.Outline;
                if (!outlineMap.Empty()) {
                    outlineMap.Clear();
                    subText2.Outline = outlineMap;
                }
            }
        }

        // Runs after every size, position and text change, so the RTL relayout sees the final
        // values.
        if (this.uiDirection == UIDirection.RTL) {
            RelayoutSubText2();
        }
    }

    /// <summary>
    /// Applies size, position and image to each information icon. informationIconURLArray and
    /// IconAttributesArray are read with the same index as informationIconArray, so both must have
    /// at least as many entries. A null icon or a null attribute entry skips that slot.
    /// </summary>
    private void ApplyInformationIcon()
    {
        TNLog.I("Call Apply InformationIcon", "ApplyInformationIcon");
        if (imageItemAttrs.InformationIconAttrs == null ||
            informationIconArray == null ||
            informationIconURLArray == null) {
            TNLog.I("InformationIconAttrs/informationIconArray/informationIconURLArray is null , return", "ApplyInformationIcon");
            return;
        }

        if (imageItemAttrs.InformationIconAttrs.IconAttributesArray == null) {
            TNLog.I("IconAttributesArray == null, return", "ApplyInformationIcon");
            return;
        }

        int iconArrayLength = informationIconArray.Length;
        TNLog.I("Apply InformationIcon, iconArrayLength = " + iconArrayLength, "ApplyInformationIcon");
        for (int i = 0; i < iconArrayLength; i++) {
            if (informationIconArray[i] != null && imageItemAttrs.InformationIconAttrs.IconAttributesArray[i] != null) {
                // Size and position are only set when given; these zero defaults are never written
                // to the view.
                float iconWidth = 0;
                float iconHeight = 0;
                if (imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size != null) {
                    iconWidth = imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Width;
                    iconHeight = imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Height;
                    informationIconArray[i].Size2D = new Size2D((int)iconWidth, (int)iconHeight);
                    TNLog.I("Size, i = " + i + ", iconWidth = " + iconWidth + ", iconHeight = " + iconHeight, "ApplyInformationIcon");
                }

                float iconX = 0;
                float iconY = 0;
                if (imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position != null) {
                    iconX = imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.X;
                    iconY = imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.Y;
                    informationIconArray[i].Position = new Position(iconX, iconY, 0);
                    TNLog.I("Position, i = " + i + ", iconX = " + iconX + ", iconY = " + iconY, "ApplyInformationIcon");
                }

                // A URL stored for this slot wins over the attribute URL. Unlike in ApplySubIcon,
                // the attribute URL is not stored back, so the slot in the URL array stays null.
                if (informationIconURLArray[i] != null) {
                    string url = informationIconURLArray[i];
                    TNLog.I("URL, i = " + i + ", url = " + url, "ApplyInformationIcon");
                    if (url != null) {
                        informationIconArray[i].SetImage(url);
                    }
                } else {
                    TNLog.I("informationIconURLArray[i] == null, i = " + i, "ApplyInformationIcon");
                    if (imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].URL != null) {
                        string url = imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].URL;
                        TNLog.I("URL, i = " + i + ", url = " + url, "ApplyInformationIcon");
                        informationIconArray[i].SetImage(url);
                    }
                }

                // Each applied icon is raised above its siblings.
                informationIconArray[i].RaiseToTop();
            }
        }

        if (this.uiDirection == UIDirection.RTL) {
            RelayoutInformationIcon();
        }
    }

    /// <summary>
    /// Sets up the sub icon. Its skip list differs from ApplySubText2: it covers WhiteMultiline02
    /// and 05 but not 03, the type that UpdateSubIconForStyle lays out.
    /// </summary>
    private void ApplySubIcon()
    {
        TypeState state = StyleTypeState();
        TNLog.I("state = " + state, "ApplySubIcon");
        if (state == TypeState.WhiteSingleline01
        || state == TypeState.WhiteSingleline02
        || state == TypeState.WhiteMultiline01
        || state == TypeState.WhiteMultiline02
        || state == TypeState.WhiteMultiline04
        || state == TypeState.WhiteMultiline05) {
            return;
        }

        TNLog.I("invoke Apply SubImage", "ApplySubIcon");
        InitializeSubIcon();

        if (imageItemAttrs.SubIconAttrs == null || subIcon == null) {
            return;
        }

        TNLog.I("Apply SubIcon", "ApplySubIcon");
        if (imageItemAttrs.SubIconAttrs.Size != null) {
            float width = imageItemAttrs.SubIconAttrs.Size.Width;
            float height = imageItemAttrs.SubIconAttrs.Size.Height;
            TNLog.I("width = " + width + ", height = " + height, "ApplySubIcon");
            subIcon.Size2D = new Size2D((int)width, (int)height);
        }

        if (imageItemAttrs.SubIconAttrs.Position != null) {
            float x = imageItemAttrs.SubIconAttrs.Position.X;
            float y = imageItemAttrs.SubIconAttrs.Position.Y;
            TNLog.I("x = " + x + ", y = " + y, "ApplySubIcon");
            subIcon.Position = new Position(x,y, 0f);
        }

        // subIconURL wins. When only the attribute URL exists, it is copied into subIconURL, so
        // later calls keep using it even if SubIconAttrs.URL changes.
        if (subIconURL != null) {
            TNLog.I("subIconURL = " + subIconURL, "ApplySubIcon");
            subIcon.SetImage(subIconURL);
        } else {
            if (imageItemAttrs.SubIconAttrs.URL != null) {
            TNLog.I("attrs.URL = " + imageItemAttrs.SubIconAttrs.URL, "ApplySubIcon");
            subIcon.SetImage(imageItemAttrs.SubIconAttrs.URL);
            this.subIconURL = imageItemAttrs.SubIconAttrs.URL;
            }
        }

        if (imageItemAttrs.SubIconAttrs.BackgroundColor != null) {
            float r = imageItemAttrs.SubIconAttrs.BackgroundColor.R;
            float g = imageItemAttrs.SubIconAttrs.BackgroundColor.G;
            float b = imageItemAttrs.SubIconAttrs.BackgroundColor.B;
            float a = imageItemAttrs.SubIconAttrs.BackgroundColor.A;
            TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a, "ApplySubIcon");
            subIcon.BackgroundColor = new NUIBase.Color(r,g,b,a);
        }

        // Called last so that the WhiteMultiline03 size and position replace the Size and Position
        // set above.
        UpdateSubIconForStyle();
    }

    /// <summary>
    /// A focus change updates text styling, then the background image, then the inline background
    /// image display.
    /// </summary>
    private void UpdateFocusedState()
    {
        TNLog.I("isFocused = " + isFocused, "UpdateFocusedState");
        UpdateTextStyleByState();
        ApplyBGImage();
        EnableInlineBGImageShow();
    }

    /// <summary>
    /// A selection change updates text styling and the check box.
    /// </summary>
    private void UpdateSelectedState()
    {
        TNLog.I("isSelected = " + isSelected, "UpdateSelectedState");
        UpdateTextStyleByState();
        UpdateCheckBoxState();
    }

    /// <summary>
    /// An enabled change updates text styling and may play the dim animation.
    /// </summary>
    private void UpdateEnabledState()
    {
        TNLog.I("isEnabled = " + isEnabled, "UpdateEnabledState");
        UpdateTextStyleByState();
        PlayDimAnimation();
    }

    /// <summary>
    /// Plays the dim animation once per state change. isPlayDimAniByStateChanged must be set before
    /// this runs, and it is cleared here before playing, so further calls do nothing until it is
    /// set again. Missing attributes or missing animation attributes return without clearing the
    /// flag.
    /// </summary>
    private void PlayDimAnimation()
    {
        TNLog.I("isEnabled = " + isEnabled, "PlayDimAnimation");
        if (imageItemAttrs == null) {
            return;
        }

        if (imageItemAttrs.AnimationAttrs == null) {
            return;
        }

        TNLog.I("isDimChangeByStateChanged = " + isPlayDimAniByStateChanged, "PlayDimAnimation");
        if (!isPlayDimAniByStateChanged) {
           return;
        }

        isPlayDimAniByStateChanged = false;

        TNLog.I("play dim animation", "PlayDimAnimation");
        // Disabled plays dim-in and enabled plays dim-out. A running player in the opposite
        // direction is stopped with Cancel first, so the two do not run together.
        if (isEnabled == false) {
            if (dimOutAniPlayer != null && dimOutAniPlayer.State == AnimationPlayer.States.Playing) {
                dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (dimInAniPlayer != null) {
                dimInAniPlayer.Play();
            }
        } else {
            if (dimInAniPlayer != null && dimInAniPlayer.State == AnimationPlayer.States.Playing) {
                dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (dimOutAniPlayer != null) {
                dimOutAniPlayer.Play();
            }

        }

    }

    /// <summary>
    /// Returns the configured type, or None when imageItemAttrs.typeState is unset. None is in
    /// neither skip list, so neither ApplySubText2 nor ApplySubIcon returns early for it.
    /// </summary>
    private TypeState StyleTypeState()
    {
        TypeState state = TypeState.None;
        if (imageItemAttrs.typeState != null) {
            state = imageItemAttrs.typeState.Value;
            TNLog.I("state = " + state, "StyleTypeState");
        }

        return state;
    }

    /// <summary>
    /// Maps isSubImageEnabled to Show or Hide. ApplySubText2 casts the result to int to pick
    /// entries of its per-state size and position arrays.
    /// </summary>
    private EnableSubImageState SubImageState()
    {
        TNLog.I("isSubImageEnabled = " + isSubImageEnabled, "SubImageState");
        EnableSubImageState subImageState = EnableSubImageState.Hide;
        if (isSubImageEnabled) {
            subImageState = EnableSubImageState.Show;
        }

        return subImageState;
    }

    /// <summary>
    /// Re-applies text parts for three types: the main text for WhiteSingleline01, the first sub
    /// text as well for WhiteMultiline01, and the second sub text as well for WhiteMultiline05.
    /// Other types do nothing.
    /// </summary>
    private void UpdateSubImageForStyle()
    {
        TypeState state = StyleTypeState();
        if (state == TypeState.WhiteSingleline01) {
            TNLog.I("state = " + state, "UpdateSubImageForStyle");
            ApplyMainText();
        } else if (state == TypeState.WhiteMultiline01) {
            TNLog.I("state = " + state, "UpdateSubImageForStyle");
            ApplyMainText();
            ApplySubText1();
        } else if (state == TypeState.WhiteMultiline05) {
            TNLog.I("state = " + state, "UpdateSubImageForStyle");
            ApplyMainText();
            ApplySubText1();
            ApplySubText2();
        }
    }

    /// <summary>
    /// For WhiteMultiline03, sizes the first sub text to what the root width leaves after two gap1
    /// margins, one gap2 and the icon width. Example: root 400, gap1 20, gap2 10 and icon 40 give
    /// 400 - 40 - 10 - 40 = 310.
    /// </summary>
    private void UpdateSubText1ForStyle()
    {
        TypeState state = StyleTypeState();
        if (state == TypeState.WhiteMultiline03
        && this.imageItemAttrs.SubText1Attrs != null
        && this.imageItemAttrs.SubIconAttrs != null
        && subText1 != null) {
            TNLog.I("update subText1 size for Style: WhiteMultiline03", "UpdateSubText1ForStyle");
            float subIconHeight = 0f;
            if (imageItemAttrs.SubIconAttrs.height != null) {
                subIconHeight = imageItemAttrs.SubIconAttrs.height.Value;
            }

            // The icon width falls back to its height, making a square icon, unless subIconWidth
            // was stored, which UpdateSubIconForStyle does on its first run.
            float subIconWidth = subIconHeight;
            if (this.subIconWidth != null) {
                subIconWidth = this.subIconWidth.Value;
            }

            float subText1Height = 0f;
            if (imageItemAttrs.SubText1Attrs.height != null) {
                subText1Height = imageItemAttrs.SubText1Attrs.height.Value;
            }

            float gap1ForMultiline03 = 0f;
            if (imageItemAttrs.gap1ForMultiline03 != null) {
                gap1ForMultiline03 = imageItemAttrs.gap1ForMultiline03.Value;
            }

            float gap2ForMultiline03 = 0f;
            if (imageItemAttrs.gap2ForMultiline03 != null) {
                gap2ForMultiline03 = imageItemAttrs.gap2ForMultiline03.Value;
            }

            float rootWidth = this.rootSize.Width;
            float subText1Width = rootWidth - gap1ForMultiline03 * 2 - gap2ForMultiline03 - subIconWidth;
            subText1.Size2D = new Size2D((int)subText1Width, (int)subText1Height);
            TNLog.I("textWidth = " + subText1Width + ", textHeight = " + subText1Height, "UpdateSubText1ForStyle");

            // Text is reapplied with content first, then the attribute Text. Unlike ApplySubText2,
            // an absent text leaves the current one in place instead of clearing it.
            if (subText1Content != null) {
                subText1.Text = subText1Content;
            } else {
                if (imageItemAttrs.SubText1Attrs.Text != null) {
                subText1.Text = imageItemAttrs.SubText1Attrs.Text;
                }
            }
        }
    }

    /// <summary>
    /// Sizes the sub icon for WhiteMultiline03 and places its right edge gap1 in from the root's
    /// right edge.
    /// </summary>
    private void UpdateSubIconForStyle()
    {
        TypeState state = StyleTypeState();
        if (state == TypeState.WhiteMultiline03
        && this.imageItemAttrs.SubIconAttrs != null
        && subIcon != null) {
            TNLog.I("update subIcon size & position for Style: WhiteMultiline03", "UpdateSubIconForStyle");
            float subIconHeight = 0f;
            if (imageItemAttrs.SubIconAttrs.height != null) {
                subIconHeight = imageItemAttrs.SubIconAttrs.height.Value;
            }

            float subIconWidth = subIconHeight;
            if (this.subIconWidth != null) {
                subIconWidth = this.subIconWidth.Value;
            } else {
                // Storing the height as the width makes later calls, and UpdateSubText1ForStyle,
                // use the same square width.
                this.subIconWidth = subIconHeight;
            }

            float gap1ForMultiline03 = 0f;
            if (imageItemAttrs.gap1ForMultiline03 != null) {
                gap1ForMultiline03 = imageItemAttrs.gap1ForMultiline03.Value;
            }

            float gap2ForMultiline03 = 0f;
            if (imageItemAttrs.gap2ForMultiline03 != null) {
                gap2ForMultiline03 = imageItemAttrs.gap2ForMultiline03.Value;
            }

            float rootWidth = this.rootSize.Width;
            subIcon.Size2D = new Size2D((int)subIconWidth, (int)subIconHeight);

            // Example: root 400, gap1 20 and icon 40 give x = 340, so the icon spans 340 to 380.
            // With gap2 10 and the text width of 310 from UpdateSubText1ForStyle, the parts add up
            // to 400. Y defaults to 0 unless subIconYForMultiline03 is set.
            float subIconX = rootWidth - gap1ForMultiline03 - subIconWidth;
            float subIconY = 0f;
            if (imageItemAttrs.subIconYForMultiline03 != null) {
                subIconY = imageItemAttrs.subIconYForMultiline03.Value;
            }
            subIcon.Position = new Position(subIconX, subIconY, 0f);
            TNLog.I("width = " + subIconWidth + ", height = " + subIconHeight + ", x = " + subIconX + ", y = " + subIconY, "UpdateSubIconForStyle");

            // The RTL relayout runs after the left-to-right position has been set.
            if (this.uiDirection == UIDirection.RTL) {
                RelayoutSubIcon();
            }
        }
    }
    }
}
