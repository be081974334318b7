using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A component that can be applied to many component like ListItem/FlexItem.
    /// </summary>
    public partial class TextItem : Control
    {
        /// <summary>
        /// A BGImageAttributes class is needed for the BGImageAttrs attributes.
        /// </summary>
        public class BGImageAttributes : ViewAttributes
        {
            /// <summary>
            ///  Array for URL inside[3]
            /// </summary>
            public string[] URLArray = new string[Enum.GetValues(typeof(CurrentState)).Length];

            /// <summary>
            /// Stretch border.
            /// </summary>
            public Vector4[] Border = new Vector4[Enum.GetValues(typeof(CurrentState)).Length];

            /// <summary>
            /// 9patch Stretch border.
            /// </summary>
            public Vector4[] BorderFor9Patch = new Vector4[Enum.GetValues(typeof(CurrentState)).Length];

            /// <summary>
            /// The BGImageAttributes constructor.
            /// </summary>
            public BGImageAttributes() : base()
            {

            }

            /// <summary>
            /// The BGImageAttributes constructor.
            /// </summary>
            /// <param name="attrs">BGImageAttributes object. It is used for copying</param>
            public BGImageAttributes(BGImageAttributes attrs) : base(attrs)
            {
                // A null source keeps the defaults: three-slot arrays with every entry null.
                if (attrs == null)
                {
                    return;
                }

                // Exactly slots 0 to 2 are read, one per CurrentState value. The source arrays
                // need at least three entries.
                if (attrs.URLArray != null)
                {
                    // The entries are assigned, not cloned.
                    URLArray[0] = attrs.URLArray[0];
                    URLArray[1] = attrs.URLArray[1];
                    URLArray[2] = attrs.URLArray[2];
                }

                if (attrs.Border != null)
                {
                    Border[0] = attrs.Border[0];
                    Border[1] = attrs.Border[1];
                    Border[2] = attrs.Border[2];
                }

                if (attrs.BorderFor9Patch != null)
                {
                    BorderFor9Patch[0] = attrs.BorderFor9Patch[0];
                    BorderFor9Patch[1] = attrs.BorderFor9Patch[1];
                    BorderFor9Patch[2] = attrs.BorderFor9Patch[2];
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override ViewAttributes Clone()
            {
                // Produces a copy through the copy constructor.
                return new BGImageAttributes(this);
            }
        }

        /// <summary>
        /// InformationIconAttributes class is needed for the InformationIconAttrs attributes.
        /// </summary>
        public class InformationIconAttributes
        {
            /// <summary>
            ///  Array for ImageAttributes inside[4]
            /// </summary>
            public ImageAttributes[] IconAttributesArray = new ImageAttributes[4];

            /// <summary>
            /// InformationIconAttributes constructor.
            /// </summary>
            public InformationIconAttributes()
            {
                // The array always has four slots, and each one gets its own ImageAttributes.
                for (int index = 0; index < 4; index++)
                {
                    IconAttributesArray[index] = new ImageAttributes();
                }
            }

            /// <summary>
            /// InformationIconAttributes constructor.
            /// </summary>
            /// <param name="attrs">InformationIconAttributes object. It is used for copying</param>
            public InformationIconAttributes(InformationIconAttributes attrs)
            {
                // A null source leaves all four slots null, unlike the parameterless constructor,
                // which fills every slot.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.IconAttributesArray != null)
                {
                    int length = attrs.IconAttributesArray.Length;

                    // Only the first four entries are copied. Slots past a shorter source array
                    // stay null.
                    if (length > 4)
                    {
                        length = 4;
                    }

                    if (length > 0)
                    {
                        for (int index = 0; index < length; index++)
                        {
                            // The field initializer creates four null slots, so each copied index
                            // starts from a fresh ImageAttributes.
                            if (IconAttributesArray[index] == null)
                            {
                                IconAttributesArray[index] = new ImageAttributes();
                            }

                            // A null source entry keeps the fresh default. Non-null entries are
                            // cloned, so the copy does not share them. A Clone that yields another
                            // type leaves the slot null.
                            if (attrs.IconAttributesArray[index] != null)
                            {
                                IconAttributesArray[index] = attrs.IconAttributesArray[index].Clone() as ImageAttributes;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public virtual InformationIconAttributes Clone()
            {
                // Produces a copy through the copy constructor, with nested icon attributes
                // cloned.
                return new InformationIconAttributes(this);
            }
        }

        /// <summary>
        /// ProgressBarViewAttributes class is needed for the ProgressBarViewAttrs attributes.
        /// </summary>
        public class ProgressBarViewAttributes : ViewAttributes
        {
            /// <summary>
            /// Attributes for ProgressBar, The default value is null
            /// </summary>
            public ProgressBar.Attributes ProgressBarAttrs = null;

            /// <summary>
            /// ProgressBarViewAttributes constructor.
            /// </summary>
            public ProgressBarViewAttributes() : base()
            {

            }

            /// <summary>
            /// ProgressBarViewAttributes constructor.
            /// </summary>
            /// <param name="attrs">ProgressBarViewAttributes object. It is used for copying</param>
            public ProgressBarViewAttributes(ProgressBarViewAttributes attrs) : base(attrs)
            {
                // A null source leaves ProgressBarAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.ProgressBarAttrs != null)
                {
                    if (ProgressBarAttrs == null)
                    {
                        ProgressBarAttrs = new ProgressBar.Attributes();
                    }
                    // The copy refers to the same ProgressBar.Attributes object as the source, so
                    // a change through either is seen by both.
                    ProgressBarAttrs = attrs.ProgressBarAttrs;
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override ViewAttributes Clone()
            {
                // Produces a copy through the copy constructor, which shares ProgressBarAttrs with
                // the source.
                return new ProgressBarViewAttributes(this);
            }
        }

        /// <summary>
        /// SwitchViewAttributes class is needed for the SwitchViewAttrs attributes.
        /// </summary>
        public class SwitchViewAttributes : ViewAttributes
        {
            /// <summary>
            /// Attributes for Switch, The default value is null
            /// </summary>
            public Switch.Attributes SwitchAttrs = null;

            /// <summary>
            /// SwitchViewAttributes constructor.
            /// </summary>
            public SwitchViewAttributes() : base()
            {

            }

            /// <summary>
            /// SwitchViewAttributes constructor.
            /// </summary>
            /// <param name="attrs">SwitchViewAttributes object. It is used for copying</param>
            public SwitchViewAttributes(SwitchViewAttributes attrs) : base(attrs)
            {
                // A null source leaves SwitchAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.SwitchAttrs != null)
                {
                    if (SwitchAttrs == null)
                    {
                        SwitchAttrs = new Switch.Attributes();
                    }
                    // The copy refers to the same Switch.Attributes object as the source, so a
                    // change through either is seen by both.
                    SwitchAttrs = attrs.SwitchAttrs;
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override ViewAttributes Clone()
            {
                return new SwitchViewAttributes(this);
            }
        }

        /// <summary>
        /// SliderViewAttributes class is needed for the SliderViewAttrs attributes.
        /// </summary>
        public class SliderViewAttributes : ViewAttributes
        {
            /// <summary>
            /// Attributes for Slider, The default value is null
            /// </summary>
            public Slider.Attributes SliderAttrs = null;

            /// <summary>
            /// SliderViewAttributes constructor.
            /// </summary>
            public SliderViewAttributes() : base()
            {

            }

            /// <summary>
            /// SliderViewAttributes constructor.
            /// </summary>
            /// <param name="attrs">SliderViewAttributes object. It is used for copying</param>
            public SliderViewAttributes(SliderViewAttributes attrs) : base(attrs)
            {
                // A null source leaves SliderAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.SliderAttrs != null)
                {
                    if (SliderAttrs == null)
                    {
                        SliderAttrs = new Slider.Attributes();
                    }
                    // The copy refers to the same Slider.Attributes object as the source, so a
                    // change through either is seen by both.
                    SliderAttrs = attrs.SliderAttrs;
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override ViewAttributes Clone()
            {
                return new SliderViewAttributes(this);
            }
        }

        /// <summary>
        /// CheckBoxViewAttributes class is needed for the CheckBoxViewAttrs attributes.
        /// </summary>
        public class CheckBoxViewAttributes : ViewAttributes
        {
            /// <summary>
            /// Attributes for CheckBox, The default value is null
            /// </summary>
            public CheckBox.Attributes CheckBoxAttrs = null;

            /// <summary>
            /// CheckBoxViewAttributes constructor.
            /// </summary>
            public CheckBoxViewAttributes() : base()
            {

            }

            /// <summary>
            /// CheckBoxViewAttributes constructor.
            /// </summary>
            /// <param name="attrs">CheckBoxViewAttributes object. It is used for copying</param>
            public CheckBoxViewAttributes(CheckBoxViewAttributes attrs) : base(attrs)
            {
                // A null source leaves CheckBoxAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.CheckBoxAttrs != null)
                {
                    // Unlike the other component wrappers, the check box attributes are cloned. If
                    // Clone does not yield a CheckBox.Attributes, a default instance is used
                    // instead.
                    CheckBoxAttrs = attrs.CheckBoxAttrs.Clone() as CheckBox.Attributes;

                    if (CheckBoxAttrs == null)
                    {
                        CheckBoxAttrs = new CheckBox.Attributes();
                    }
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override ViewAttributes Clone()
            {
                // Produces a copy through the copy constructor, with CheckBoxAttrs cloned.
                return new CheckBoxViewAttributes(this);
            }
        }

        /// <summary>
        /// AnimationAttributes class is needed for the AnimationAttrs attributes.
        /// </summary>
        public class AnimationAttributes
        {
            /// <summary>
            /// The scale animation duration of the FocusedIn animation.
            /// </summary>
            public uint? FocusedInScaleDuration = null;

            /// <summary>
            /// The opacity animation duration of the FocusedIn animation.
            /// </summary>
            public uint? FocusedInOpacityDuration = null;

            /// <summary>
            /// The scale animation duration of the FocusedOut animation.
            /// </summary>
            public uint? FocusedOutScaleDuration = null;

            /// <summary>
            /// The opacity animation duration of the FocusedOut animation.
            /// </summary>
            public uint? FocusedOutOpacityDuration = null;

            /// <summary>
            /// The scale for the FocusedIn animation.
            /// </summary>
            public float? FocusInScale = null;

            /// <summary>
            /// The scale for the FocusOut animation.
            /// </summary>
            public float? FocusOutScale = null;

            /// <summary>
            /// The opacity for the FocusedIn animation.
            /// </summary>
            public float? FocusInOpacity = null;

            /// <summary>
            /// The opacity for the FocusedOut animation.
            /// </summary>
            public float? FocusOutOpacity = null;

            /// <summary>
            /// The opacity animation duration of the DimIn/DimOut animation.
            /// </summary>
            public uint? DimOpacityDuration = null;

            /// <summary>
            /// The opacity for the DimIn animation.
            /// </summary>
            public float? DimInOpacity = null;

            /// <summary>
            /// The opacity for the DimOut animation.
            /// </summary>
            public float? DimOutOpacity = null;

            /// <summary>
            /// The FirstStep animation duration of the Selected animation.
            /// </summary>
            public uint? SelectedDurationFirst = null;

            /// <summary>
            /// The SecondStep animation duration of the Selected animation.
            /// </summary>
            public uint? SelectedDurationSecond = null;

            /// <summary>
            /// The FirstStep scale for the Selected animation.
            /// </summary>
            public float? SelectedScaleFirst = null;

            /// <summary>
            /// The SecondStep scale for the Selected animation.
            /// </summary>
            public float? SelectedScaleSecond = null;

            /// <summary>
            /// The opacity for the Selected animation with text.
            /// </summary>
            public float? SelectedInOpacity = null;

            /// <summary>
            /// The opacity for the Selected animation for icon.
            /// </summary>
            public float? SelectedOutOpacity = null;

            /// <summary>
            /// The offset for the Selected animation with text.
            /// </summary>
            public float? SelectedInOffsetX = null;

            /// <summary>
            /// The offset for the Selected animation for icon.
            /// </summary>
            public float? SelectedOutOffsetX = null;

            /// <summary>
            /// The AnimationAttributes constructor.
            /// </summary>
            public AnimationAttributes()
            {

            }

            /// <summary>
            /// The AnimationAttributes constructor.
            /// </summary>
            /// <param name="attrs">AnimationAttributes object. It is used for copying</param>
            public AnimationAttributes(AnimationAttributes attrs)
            {
                // A null source leaves every value null, meaning not set.
                if (attrs == null)
                {
                    return;
                }

                FocusedInScaleDuration = attrs.FocusedInScaleDuration;
                FocusedInOpacityDuration = attrs.FocusedInOpacityDuration;
                FocusedOutScaleDuration = attrs.FocusedOutScaleDuration;
                FocusedOutOpacityDuration = attrs.FocusedOutOpacityDuration;
                FocusInScale = attrs.FocusInScale;
                FocusOutScale = attrs.FocusOutScale;
                FocusInOpacity = attrs.FocusInOpacity;
                FocusOutOpacity = attrs.FocusOutOpacity;
                DimOpacityDuration = attrs.DimOpacityDuration;
                DimInOpacity = attrs.DimInOpacity;
                DimOutOpacity = attrs.DimOutOpacity;
                SelectedDurationFirst = attrs.SelectedDurationFirst;
                SelectedDurationSecond = attrs.SelectedDurationSecond;
                SelectedScaleFirst = attrs.SelectedScaleFirst;
                SelectedScaleSecond = attrs.SelectedScaleSecond;
                SelectedInOpacity = attrs.SelectedInOpacity;
                SelectedOutOpacity = attrs.SelectedOutOpacity;
                SelectedInOffsetX = attrs.SelectedInOffsetX;
                SelectedOutOffsetX = attrs.SelectedOutOffsetX;
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public virtual AnimationAttributes Clone()
            {
                return new AnimationAttributes(this);
            }
        }

        /// <summary>
        /// Attributes which user can use in constructor
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Set attributes for background image. The default value is null
            /// </summary>
            public BGImageAttributes BGImageAttrs = null;

            /// <summary>
            /// Set attributes for line image. The default value is null
            /// </summary>
            public ImageAttributes ListLineImageAttrs = null;

            /// <summary>
            /// Set attributes for main icon image. The default value is null
            /// </summary>
            public ImageAttributes MainIconAttrs = null;

            /// <summary>
            /// Set attributes for main text. The default value is null
            /// </summary>
            public TextAttributes MainTextAttrs = null;

            /// <summary>
            /// Set attributes for sub text1. The default value is null
            /// </summary>
            public TextAttributes SubText1Attrs = null;

            /// <summary>
            /// Set attributes for sub text2. The default value is null
            /// </summary>
            public TextAttributes SubText2Attrs = null;

            /// <summary>
            /// Set attributes for icon text. The default value is null
            /// </summary>
            public TextAttributes IconTextAttrs = null;

            /// <summary>
            /// Set attributes for check icon. The default value is null
            /// </summary>
            public ImageAttributes CheckIconAttrs = null;

            /// <summary>
            /// Set attributes for information icon. The default value is null
            /// </summary>
            public InformationIconAttributes InformationIconAttrs = null;

            /// <summary>
            /// Set attributes for progressbar. The default value is null
            /// </summary>
            public ProgressBarViewAttributes ProgressBarViewAttrs = null;

            /// <summary>
            /// Set attributes for switch. The default value is null
            /// </summary>
            public SwitchViewAttributes SwitchViewAttrs = null;

            /// <summary>
            /// Set attributes for slider. The default value is null
            /// </summary>
            public SliderViewAttributes SliderViewAttrs = null;

            /// <summary>
            /// Set attributes for check box. The default value is null
            /// </summary>
            public CheckBoxViewAttributes CheckBoxViewAttrs = null;

            /// <summary>
            /// Set attributes for animation. The default value is null
            /// </summary>
            public AnimationAttributes AnimationAttrs = null;

            /// <summary>
            /// Null means not set. The Attributes copy constructor copies it as it is.
            /// </summary>
            internal TypeState? typeState = null;

            internal float? parentGap = null;

            internal float? siblingGap = null;

            internal float? siblingGap2 = null;

            internal float? informationGap = null;

            internal string mainTextStyle = null;

            internal string subText1Style = null;

            internal string subText2Style = null;

            internal string iconTextStyle = null;

            internal float? textAreaRatio = null;

            internal float? mainSubTextGap = null;

            internal float? iconTextGap = null;

            internal float? checkIconGap = null;

            internal bool? enlargeState = null;

            internal bool? highContrastState = null;

            internal float? mainTextHeight = null;

            internal float? subText1Height = null;

            internal float? checkIconWidth = null;

            /// <summary>
            /// Null means the value is not set.
            /// </summary>
            internal Position checkIconPosition = null;

            /// <summary>
            /// Used by UpdateBGImage only in the Selected state. When set, it replaces the
            /// background image with a solid colour.
            /// </summary>
            internal Color bgColorForSelectedOptional = null;

            /// <summary>
            /// Used by UpdateBGImage only for the Normal state of WhiteMultiline01_Expand with
            /// NormalTypes.Optional. It takes the place of BGImageAttrs there.
            /// </summary>
            internal string normalOptionalURL = null;

            /// <summary>
            /// Read as left, top, right, bottom. It enlarges the background beyond the item size.
            /// </summary>
            internal Vector4 normalOptionalBorder = null;

            /// <summary>
            /// Read as left, right, bottom, top for the 9-patch border.
            /// </summary>
            internal Vector4 normalOptionalBorderFor9Patch = null;

            /// <summary>
            /// The Attributes constructor.
            /// </summary>
            public Attributes() : base()
            {

            }

            /// <summary>
            /// The Attributes constructor.
            /// </summary>
            /// <param name="attrs">Attributes object which is inheritted from Control.Attributes. It is used for copying</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field at its null default.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.BGImageAttrs != null)
                {
                    if (BGImageAttrs == null)
                    {
                        BGImageAttrs = new BGImageAttributes();
                    }
                    // Each nested attribute object is cloned, so the new Attributes does not share
                    // it with the source. If Clone yields another type, the field ends up null.
                    BGImageAttrs = attrs.BGImageAttrs.Clone() as BGImageAttributes;
                }

                if (attrs.ListLineImageAttrs != null)
                {
                    if (ListLineImageAttrs == null)
                    {
                        ListLineImageAttrs = new ImageAttributes();
                    }
                    ListLineImageAttrs = attrs.ListLineImageAttrs.Clone() as ImageAttributes;
                }

                if (attrs.MainIconAttrs != null)
                {
                    if (MainIconAttrs == null)
                    {
                        MainIconAttrs = new ImageAttributes();
                    }
                    MainIconAttrs = attrs.MainIconAttrs.Clone() as ImageAttributes;
                }

                if (attrs.MainTextAttrs != null)
                {
                    if (MainTextAttrs == null)
                    {
                        MainTextAttrs = new TextAttributes();
                    }
                    MainTextAttrs = attrs.MainTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.SubText1Attrs != null)
                {
                    if (SubText1Attrs == null)
                    {
                        SubText1Attrs = new TextAttributes();
                    }
                    SubText1Attrs = attrs.SubText1Attrs.Clone() as TextAttributes;
                }

                if (attrs.SubText2Attrs != null)
                {
                    if (SubText2Attrs == null)
                    {
                        SubText2Attrs = new TextAttributes();
                    }
                    SubText2Attrs = attrs.SubText2Attrs.Clone() as TextAttributes;
                }

                if (attrs.IconTextAttrs != null)
                {
                    if (IconTextAttrs == null)
                    {
                        IconTextAttrs = new TextAttributes();
                    }
                    IconTextAttrs = attrs.IconTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.CheckIconAttrs != null)
                {
                    if (CheckIconAttrs == null)
                    {
                        CheckIconAttrs = new ImageAttributes();
                    }
                    CheckIconAttrs = attrs.CheckIconAttrs.Clone() as ImageAttributes;
                }

                if (attrs.InformationIconAttrs != null)
                {
                    if (InformationIconAttrs == null)
                    {
                        InformationIconAttrs = new InformationIconAttributes();
                    }
                    // InformationIconAttributes.Clone returns its own type, so no cast is needed.
                    InformationIconAttrs = attrs.InformationIconAttrs.Clone();
                }

                if (attrs.ProgressBarViewAttrs != null)
                {
                    if (ProgressBarViewAttrs == null)
                    {
                        ProgressBarViewAttrs = new ProgressBarViewAttributes();
                    }
                    ProgressBarViewAttrs = attrs.ProgressBarViewAttrs.Clone() as ProgressBarViewAttributes;
                }

                if (attrs.SwitchViewAttrs != null)
                {
                    if (SwitchViewAttrs == null)
                    {
                        SwitchViewAttrs = new SwitchViewAttributes();
                    }
                    SwitchViewAttrs = attrs.SwitchViewAttrs.Clone() as SwitchViewAttributes;
                }

                if (attrs.SliderViewAttrs != null)
                {
                    if (SliderViewAttrs == null)
                    {
                        SliderViewAttrs = new SliderViewAttributes();
                    }
                    SliderViewAttrs = attrs.SliderViewAttrs.Clone() as SliderViewAttributes;
                }

                if (attrs.CheckBoxViewAttrs != null)
                {
                    if (CheckBoxViewAttrs == null)
                    {
                        CheckBoxViewAttrs = new CheckBoxViewAttributes();
                    }
                    CheckBoxViewAttrs = attrs.CheckBoxViewAttrs.Clone() as CheckBoxViewAttributes;
                }

                if (attrs.AnimationAttrs != null)
                {
                    if (AnimationAttrs == null)
                    {
                        AnimationAttrs = new AnimationAttributes();
                    }
                    // The animation values are nullable value types, so the clone holds
                    // independent copies.
                    AnimationAttrs = attrs.AnimationAttrs.Clone();
                }

                // Internal layout values are plain nullable values or strings and are copied as
                // they are.
                typeState = attrs.typeState;
                parentGap = attrs.parentGap;
                siblingGap = attrs.siblingGap;
                siblingGap2 = attrs.siblingGap2;
                informationGap = attrs.informationGap;
                mainTextStyle = attrs.mainTextStyle;
                subText1Style = attrs.subText1Style;
                subText2Style = attrs.subText2Style;
                iconTextStyle = attrs.iconTextStyle;
                textAreaRatio = attrs.textAreaRatio;
                mainSubTextGap = attrs.mainSubTextGap;
                iconTextGap = attrs.iconTextGap;
                checkIconGap = attrs.checkIconGap;
                enlargeState = attrs.enlargeState;
                highContrastState = attrs.highContrastState;
                mainTextHeight = attrs.mainTextHeight;
                subText1Height = attrs.subText1Height;
                checkIconWidth = attrs.checkIconWidth;
                // Position and Color are assigned, not cloned, so the copy refers to the same
                // objects as the source.
                checkIconPosition = attrs.checkIconPosition;
                bgColorForSelectedOptional = attrs.bgColorForSelectedOptional;

                if (attrs.normalOptionalBorder != null)
                {
                    if (normalOptionalBorder == null)
                    {
                        normalOptionalBorder = new Vector4();
                    }
                    // The border vector is assigned, not cloned, so the copy refers to the same
                    // Vector4 as the source.
                    normalOptionalBorder = attrs.normalOptionalBorder;
                }

                if (attrs.normalOptionalBorderFor9Patch != null)
                {
                    if (normalOptionalBorderFor9Patch == null)
                    {
                        normalOptionalBorderFor9Patch = new Vector4();
                    }
                    // The border vector is assigned, not cloned, so the copy refers to the same
                    // Vector4 as the source.
                    normalOptionalBorderFor9Patch = attrs.normalOptionalBorderFor9Patch;
                }

                normalOptionalURL = attrs.normalOptionalURL;
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns>A cloned object</returns>
            public override Control.Attributes Clone()
            {
                // Copies the whole attribute set through the copy constructor.
                TNLog.I("Clone Attributes");
                return new Attributes(this);
            }
        }
        private void UpdateBGImage(CurrentState curState)
        {
            // Nothing is drawn until both the background view and the attributes exist.
            if (backgroundView == null || textItemAttrs == null)
            {
                return;
            }

            TypeState styleTypeState = StyleTypeState();

            // The optional Normal look applies only to WhiteMultiline01_Expand with
            // NormalTypes.Optional. It returns early, so BGImageAttrs and the background colour
            // reset below are skipped, and the last colour stays in place.
            if (curState == CurrentState.Normal && styleTypeState == TypeState.WhiteMultiline01_Expand && normalType == NormalTypes.Optional)
            {
                if (textItemAttrs.normalOptionalURL != null)
                {
                    string url = textItemAttrs.normalOptionalURL;
                    TNLog.I("curState = " + curState + ", url = " + url);
                    backgroundView.SetImage(url);
                }

                if (textItemAttrs.normalOptionalBorder != null)
                {
                    // The border vector is read as left, top, right, bottom. The background grows
                    // by both side insets. For example, a 400x100 item with a border of (10, 5,
                    // 10, 5) gets a 420x110 background. The sums are truncated to int.
                    float left = textItemAttrs.normalOptionalBorder[0];
                    float top = textItemAttrs.normalOptionalBorder[1];
                    float right = textItemAttrs.normalOptionalBorder[2];
                    float bottom = textItemAttrs.normalOptionalBorder[3];

                    float width = Size2D.Width + left + right;
                    float height = Size2D.Height + top + bottom;
                    TNLog.I("width = " + width + ", height = " + height + ", left = " + left + ", top = " + top + ", right = " + right + ", bottom = " + bottom);
                    backgroundView.Size2D = new Size2D((int)width, (int)height);
                }

                if (textItemAttrs.normalOptionalBorderFor9Patch != null)
                {
                    int left = (int)textItemAttrs.normalOptionalBorderFor9Patch[0];
                    int right = (int)textItemAttrs.normalOptionalBorderFor9Patch[1];
                    int bottom = (int)textItemAttrs.normalOptionalBorderFor9Patch[2];
                    int top = (int)textItemAttrs.normalOptionalBorderFor9Patch[3];
                    TNLog.I("left = " + left + ", right = " + right + ", bottom = " + bottom + ", top = " + top);
                    // The 9-patch vector is read as left, right, bottom, top, which differs from
                    // the Border vector's left, top, right, bottom order, and is passed to
                    // Rectangle in that same order.
                    backgroundView.Border = new Rectangle(left, right, bottom, top);
                }

                return;
            }

            if (textItemAttrs.BGImageAttrs != null)
            {
                if (textItemAttrs.BGImageAttrs.URLArray != null)
                {
                    // Indexing by (int)curState relies on CurrentState being 0, 1, 2 and on the
                    // arrays having one slot per state. A null slot leaves the previous image in
                    // place.
                    if (textItemAttrs.BGImageAttrs.URLArray[(int)curState] != null)
                    {
                        string url = textItemAttrs.BGImageAttrs.URLArray[(int)curState];
                        TNLog.I("curState = " + curState + ", url = " + url);
                        backgroundView.SetImage(url);
                    }
                }

                if (textItemAttrs.BGImageAttrs.Border != null)
                {
                    // A null border for this state leaves the background at its previous size.
                    if (textItemAttrs.BGImageAttrs.Border[(int)curState] != null)
                    {
                        float left = textItemAttrs.BGImageAttrs.Border[(int)curState]
                                                                     [0];
                        float top = textItemAttrs.BGImageAttrs.Border[(int)curState]
                                                                     [1];
                        float right = textItemAttrs.BGImageAttrs.Border[(int)curState]
                                                                     [2];
                        float bottom = textItemAttrs.BGImageAttrs.Border[(int)curState]
                                                                     [3];

                        float width = Size2D.Width + left + right;
                        float height = Size2D.Height + top + bottom;
                        TNLog.I("width = " + width + ", height = " + height + ", left = " + left + ", top = " + top + ", right = " + right + ", bottom = " + bottom);
                        backgroundView.Size2D = new Size2D((int)width, (int)height);
                    }
                }

                if (textItemAttrs.BGImageAttrs.BorderFor9Patch != null)
                {
                    if (textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState] != null)
                    {
                        int left = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch
                                                                     [(int)curState][0];
                        int right = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch
                                                                     [(int)curState][1];
                        int bottom = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch
                                                                     [(int)curState][2];
                        int top = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch
                                                                     [(int)curState][3];
                        TNLog.D("left = " + left + ", right = " + right + ", bottom = " + bottom + ", top = " + top);
                        backgroundView.Border = new Rectangle(left, right, bottom, top);
                    }
                }
            }

            // A Selected state with an optional colour shows a solid colour instead of an image.
            // The image set above is cleared with an empty URL, so only the colour is visible.
            if (curState == CurrentState.Selected && textItemAttrs.bgColorForSelectedOptional != null)
            {
                // The components are copied into a new Color, so the background does not hold the
                // attribute's own Color object.
                float r = textItemAttrs.bgColorForSelectedOptional.R;
                float g = textItemAttrs.bgColorForSelectedOptional.G;
                float b = textItemAttrs.bgColorForSelectedOptional.B;
                float a = textItemAttrs.bgColorForSelectedOptional.A;

                TNLog.D("r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                backgroundView.BackgroundColor = new Color(r, g, b, a);
                backgroundView.SetImage(string.Empty);
            }
            else
            {
                // Every other case resets the background to fully transparent, including Selected
                // when no optional colour is set.
                backgroundView.BackgroundColor = new Color(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The values double as indices into the BGImageAttributes arrays, and the number of values
        /// sets their length. Reordering or adding values changes which slot each state uses.
        /// </summary>
        internal enum CurrentState
        {
            Normal = 0,
            Focused = 1,
            Selected = 2
        };

        internal enum TypeState
        {
            None = 0,
            WhiteSingleline01 = 1,
            WhiteSingleline01_Expand = 2,
            WhiteSingleline02 = 3,
            WhiteSingleline02_Expand = 4,
            WhiteSingleline03 = 5,
            WhiteSingleline04 = 6,
            WhiteSingleline05 = 7,
            WhiteSingleline06 = 8,
            WhiteSingleline07 = 9,
            WhiteMultiline01 = 10,
            WhiteMultiline01_Expand = 11,
            WhiteMultiline02 = 12,
            WhiteMultiline03 = 13
        };

        /// <summary>
        /// MainIconTypes.
        /// </summary>
        public enum MainIconTypes
        {
            /// <summary>
            /// Small type
            /// </summary>
            Small = 0,
            /// <summary>
            /// Large type
            /// </summary>
            Large = 1
        };

        /// <summary>
        /// ComponentTypes.
        /// </summary>
        public enum ComponentTypes
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// ProgressBar
            /// </summary>
            ProgressBar = 1,
            /// <summary>
            /// Switch
            /// </summary>
            Switch = 2,
            /// <summary>
            /// Slider
            /// </summary>
            Slider = 3
        };

        /// <summary>
        /// NormalTypes.
        /// </summary>
        public enum NormalTypes
        {
            /// <summary>
            /// Default
            /// </summary>
            Default = 0,
            /// <summary>
            /// Optional
            /// </summary>
            Optional = 1
        };

        /// <summary>
        /// SelectedTypes.
        /// </summary>
        public enum SelectedTypes
        {
            /// <summary>
            /// Default
            /// </summary>
            Default = 0,
            /// <summary>
            /// Optional
            /// </summary>
            Optional = 1
        };

        /// <summary>
        /// SelectedStates.
        /// </summary>
        public enum SelectedStates
        {
            /// <summary>
            /// UnSelected
            /// </summary>
            UnSelected = 0,
            /// <summary>
            /// Selected
            /// </summary>
            Selected = 1
        };

        private void UpdateCheckIconBySelectedTypeChange()
        {
            if (checkIcon == null)
            {
                return;
            }

            TypeState styleTypeState = StyleTypeState();

            // Only the three Expand styles move the check icon. Other styles return without
            // touching it.
            if (styleTypeState != TypeState.WhiteSingleline01_Expand && styleTypeState != TypeState.WhiteSingleline02_Expand
                  && styleTypeState != TypeState.WhiteMultiline01_Expand)
            {
                return;
            }

            // The optional selected type never shows the check icon, and the information area
            // stays at its origin.
            if (selectedType == SelectedTypes.Optional)
            {
                // Only WhiteSingleline01_Expand, and WhiteMultiline01_Expand with a small main
                // icon, move the information area. informationRootView must exist for these
                // styles.
                if (styleTypeState == TypeState.WhiteSingleline01_Expand || (styleTypeState == TypeState.WhiteMultiline01_Expand && mainIconType == MainIconTypes.Small))
                {
                    informationRootView.PositionX = 0;
                }

                checkIcon.Opacity = 0;
            }
            else
            {
                if (isSelected)
                {
                    if (styleTypeState == TypeState.WhiteSingleline01_Expand || (styleTypeState == TypeState.WhiteMultiline01_Expand && mainIconType == MainIconTypes.Small))
                    {
                        // The shift defaults to 0 when no SelectedInOffsetX is given.
                        float offsetX = 0;

                        if (textItemAttrs != null)
                        {
                            if (textItemAttrs.AnimationAttrs != null)
                            {
                                if (textItemAttrs.AnimationAttrs.SelectedInOffsetX.HasValue == true)
                                {
                                    offsetX = textItemAttrs.AnimationAttrs.SelectedInOffsetX.Value;
                                }
                            }
                        }
                        // The shift is mirrored for right-to-left. For example, an offset of 30
                        // gives 30 in LTR and -30 in RTL. Any other direction leaves PositionX
                        // unchanged.
                        if (uiDirection == UIDirection.LTR)
                        {
                            informationRootView.PositionX = offsetX;
                        }
                        else if (uiDirection == UIDirection.RTL)
                        {
                            informationRootView.PositionX = -offsetX;
                        }
                    }

                    // A selected item in the default selected type shows the check icon. An
                    // unselected one hides it and returns the information area to 0.
                    checkIcon.Opacity = 1;
                }
                else
                {
                    if (styleTypeState == TypeState.WhiteSingleline01_Expand || (styleTypeState == TypeState.WhiteMultiline01_Expand && mainIconType == MainIconTypes.Small))
                    {
                        informationRootView.PositionX = 0;
                    }

                    checkIcon.Opacity = 0;
                }
            }
        }

        private void UpdateMainTextSizeBySelectedTypeChange()
        {
            TypeState styleTypeState = StyleTypeState();

            // Only WhiteSingleline01_Expand and WhiteMultiline01_Expand resize the main text when
            // the selected type changes.
            if (styleTypeState != TypeState.WhiteSingleline01_Expand && styleTypeState != TypeState.WhiteMultiline01_Expand)
            {
                return;
            }

            // The size is applied before the scroll is updated, so the scroll update runs on the
            // new size.
            ApplyMainTextSize();
            UpdateMainTextScroll();
        }

        private void ApplyMainTextMarkup()
        {
            // Nothing happens while mainText is null.
            if (mainText != null)
            {
                TNLog.I("isMainTextEnalbeMarkup = " + isMainTextEnalbeMarkup);
                mainText.EnableMarkup = isMainTextEnalbeMarkup;
            }
        }
    }
}
