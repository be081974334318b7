using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The attributes family of ImageItem and its enumerations. Inside ImageItem, ImageAttributes
    /// and TextAttributes name these nested classes; the toolkit's own ones are written with their
    /// namespace.
    /// </summary>
    public partial class ImageItem : Control
    {
        /// <summary>
        /// The attributes of an image part: its size, position, background colour, image URL and,
        /// for the sub icon, the height its width is taken from.
        /// </summary>
        public class ImageAttributes : ViewAttributes
        {
            public string URL = null;
            public float? height = null;

            public ImageAttributes() : base()
            {
            }

            public ImageAttributes(ImageAttributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                URL = attrs.URL;
                height = attrs.height;
            }

            public override ViewAttributes Clone()
            {
                return new ImageAttributes(this);
            }
        }

        /// <summary>
        /// The attributes of a text part. Besides one size and position, a text can have one of
        /// each for every sub-image state (size[], position[], indexed by EnableSubImageState);
        /// the single one wins.
        /// </summary>
        public class TextAttributes : Tizen.TV.NUI.TextAttributes
        {
            public Size2D[] size = new Size2D[Enum.GetValues(typeof(EnableSubImageState)).Length];
            public Position[] position = new Position[Enum.GetValues(typeof(EnableSubImageState)).Length];
            public float? height = null;

            public TextAttributes() : base()
            {
            }

            public TextAttributes(TextAttributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                for (int i = 0; i < size.Length && attrs.size != null && i < attrs.size.Length; i++)
                {
                    size[i] = attrs.size[i];
                }
                for (int i = 0; i < position.Length && attrs.position != null && i < attrs.position.Length; i++)
                {
                    position[i] = attrs.position[i];
                }
                height = attrs.height;
            }

            public override ViewAttributes Clone()
            {
                return new TextAttributes(this);
            }
        }

        /// <summary>
        /// The background image of each state (0 normal, 1 focused): its URL, how far it reaches
        /// past the item (left, top, right, bottom) and its 9-patch border (left, right, bottom,
        /// top).
        /// </summary>
        public class BGImageAttributes
        {
            public string[] URLArray = new string[2];
            public Vector4[] borderArray = new Vector4[2];
            public Vector4[] borderArrayFor9Patch = new Vector4[2];

            public BGImageAttributes()
            {
            }

            public BGImageAttributes(BGImageAttributes attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                Array.Copy(attrs.URLArray, URLArray, Math.Min(URLArray.Length, attrs.URLArray.Length));
                Array.Copy(attrs.borderArray, borderArray, Math.Min(borderArray.Length, attrs.borderArray.Length));
                Array.Copy(attrs.borderArrayFor9Patch, borderArrayFor9Patch, Math.Min(borderArrayFor9Patch.Length, attrs.borderArrayFor9Patch.Length));
            }

            public virtual BGImageAttributes Clone()
            {
                return new BGImageAttributes(this);
            }
        }

        /// <summary>
        /// The dim animations: the item fades to DimInOpacity when disabled and back to
        /// DimOutOpacity when enabled.
        /// </summary>
        public class AnimationAttributes
        {
            public uint? DimInDuration = null;
            public float? DimInOpacity = null;
            public uint? DimOutDuration = null;
            public float? DimOutOpacity = null;

            public AnimationAttributes()
            {
            }

            public AnimationAttributes(AnimationAttributes attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                DimInDuration = attrs.DimInDuration;
                DimInOpacity = attrs.DimInOpacity;
                DimOutDuration = attrs.DimOutDuration;
                DimOutOpacity = attrs.DimOutOpacity;
            }

            public virtual AnimationAttributes Clone()
            {
                return new AnimationAttributes(this);
            }
        }

        /// <summary>
        /// The loading view: its size and background, and the attributes of the loading animation
        /// and of the progress circle it shows (both always there, to be merged into).
        /// </summary>
        public class LoadingViewAttributes : ViewAttributes
        {
            public Loading.Attributes LoadingAttrs = new Loading.Attributes();
            public ProgressCircle.Attributes ProgressCircleAttrs = new ProgressCircle.Attributes();

            public LoadingViewAttributes() : base()
            {
            }

            public LoadingViewAttributes(LoadingViewAttributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                LoadingAttrs = (attrs.LoadingAttrs?.Clone() as Loading.Attributes) ?? new Loading.Attributes();
                ProgressCircleAttrs = (attrs.ProgressCircleAttrs?.Clone() as ProgressCircle.Attributes) ?? new ProgressCircle.Attributes();
            }

            public override ViewAttributes Clone()
            {
                return new LoadingViewAttributes(this);
            }
        }

        /// <summary>
        /// The progress bar's size and position, and its own attributes (chosen by its style).
        /// </summary>
        public class ProgressBarViewAttributes : ViewAttributes
        {
            public ProgressBar.Attributes ProgressBarAttrs = null;

            public ProgressBarViewAttributes() : base()
            {
            }

            public ProgressBarViewAttributes(ProgressBarViewAttributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                ProgressBarAttrs = attrs.ProgressBarAttrs?.Clone() as ProgressBar.Attributes;
            }

            public override ViewAttributes Clone()
            {
                return new ProgressBarViewAttributes(this);
            }
        }

        /// <summary>
        /// The check box's size and position, and its own attributes.
        /// </summary>
        public class CheckBoxViewAttributes : ViewAttributes
        {
            public CheckBox.Attributes CheckBoxAttrs = null;

            public CheckBoxViewAttributes() : base()
            {
            }

            public CheckBoxViewAttributes(CheckBoxViewAttributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                CheckBoxAttrs = attrs.CheckBoxAttrs?.Clone() as CheckBox.Attributes;
            }

            public override ViewAttributes Clone()
            {
                return new CheckBoxViewAttributes(this);
            }
        }

        /// <summary>
        /// The four information icons, each with its own image attributes (always there, to be
        /// merged into).
        /// </summary>
        public class InformationIconAttributes
        {
            public ImageAttributes[] IconAttributesArray = new ImageAttributes[4];

            public InformationIconAttributes()
            {
                for (int i = 0; i < IconAttributesArray.Length; i++)
                {
                    IconAttributesArray[i] = new ImageAttributes();
                }
            }

            public InformationIconAttributes(InformationIconAttributes attrs) : this()
            {
                if (attrs == null || attrs.IconAttributesArray == null)
                {
                    return;
                }

                for (int i = 0; i < IconAttributesArray.Length && i < attrs.IconAttributesArray.Length; i++)
                {
                    if (attrs.IconAttributesArray[i] != null)
                    {
                        IconAttributesArray[i] = attrs.IconAttributesArray[i].Clone() as ImageAttributes;
                    }
                }
            }

            public virtual InformationIconAttributes Clone()
            {
                return new InformationIconAttributes(this);
            }
        }

        /// <summary>
        /// The attributes of an image item. Null fields keep the current value when merged.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public BGImageAttributes BGImageAttrs = null;
            public ImageAttributes MainImageAttrs = null;
            public ImageAttributes InlineBGImageAttrs = null;
            public ImageAttributes SubImageAttrs = null;
            public ImageAttributes SubIconAttrs = null;
            public TextAttributes MainTextAttrs = null;
            public TextAttributes SubText1Attrs = null;
            public TextAttributes SubText2Attrs = null;
            public ProgressBarViewAttributes ProgressBarViewAttrs = null;
            public LoadingViewAttributes LoadingViewAttrs = null;
            public CheckBoxViewAttributes CheckBoxViewAttrs = null;
            public InformationIconAttributes InformationIconAttrs = null;
            public AnimationAttributes AnimationAttrs = null;

            /// <summary>
            /// The space between the item and its contents: left, top, right, bottom.
            /// </summary>
            internal Vector4 rootMargin = null;
            internal TypeState? typeState = null;
            internal string mainTextStyle = null;
            internal string subText1Style = null;
            internal string subText2Style = null;
            internal float? gap1ForMultiline03 = null;
            internal float? gap2ForMultiline03 = null;
            internal float? subIconYForMultiline03 = null;
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            internal Vector4 inlineBGImageBorderFor9Patch = null;
            internal string loadingStyle = null;
            internal string progressCircleStyle = null;
            internal string checkBoxStyle = null;
            internal Size2D[] progressCircleSizeArray = null;
            internal Color mainImageBgDefaultColor = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                BGImageAttrs = attrs.BGImageAttrs?.Clone();
                MainImageAttrs = attrs.MainImageAttrs?.Clone() as ImageAttributes;
                InlineBGImageAttrs = attrs.InlineBGImageAttrs?.Clone() as ImageAttributes;
                SubImageAttrs = attrs.SubImageAttrs?.Clone() as ImageAttributes;
                SubIconAttrs = attrs.SubIconAttrs?.Clone() as ImageAttributes;
                MainTextAttrs = attrs.MainTextAttrs?.Clone() as TextAttributes;
                SubText1Attrs = attrs.SubText1Attrs?.Clone() as TextAttributes;
                SubText2Attrs = attrs.SubText2Attrs?.Clone() as TextAttributes;
                ProgressBarViewAttrs = attrs.ProgressBarViewAttrs?.Clone() as ProgressBarViewAttributes;
                LoadingViewAttrs = attrs.LoadingViewAttrs?.Clone() as LoadingViewAttributes;
                CheckBoxViewAttrs = attrs.CheckBoxViewAttrs?.Clone() as CheckBoxViewAttributes;
                InformationIconAttrs = attrs.InformationIconAttrs?.Clone();
                AnimationAttrs = attrs.AnimationAttrs?.Clone();

                rootMargin = attrs.rootMargin;
                typeState = attrs.typeState;
                mainTextStyle = attrs.mainTextStyle;
                subText1Style = attrs.subText1Style;
                subText2Style = attrs.subText2Style;
                gap1ForMultiline03 = attrs.gap1ForMultiline03;
                gap2ForMultiline03 = attrs.gap2ForMultiline03;
                subIconYForMultiline03 = attrs.subIconYForMultiline03;
                enlargeState = attrs.enlargeState;
                highContrastState = attrs.highContrastState;
                inlineBGImageBorderFor9Patch = attrs.inlineBGImageBorderFor9Patch;
                loadingStyle = attrs.loadingStyle;
                progressCircleStyle = attrs.progressCircleStyle;
                checkBoxStyle = attrs.checkBoxStyle;
                progressCircleSizeArray = attrs.progressCircleSizeArray;
                mainImageBgDefaultColor = attrs.mainImageBgDefaultColor;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// The arguments of MainImageLoadingStatusChangedEvent: how the main image's loading went.
        /// </summary>
        public class MainImageLoadingStatusChangedEventArgs : EventArgs
        {
            public ImageView.LoadingStatusType LoadingStatusType { get; internal set; }
        }

        /// <summary>
        /// The layout types of the styles (C_ImageItem_WhiteSingleline01 ...).
        /// </summary>
        internal enum TypeState
        {
            None = 0,
            WhiteSingleline01,
            WhiteSingleline02,
            WhiteMultiline01,
            WhiteMultiline02,
            WhiteMultiline03,
            WhiteMultiline04,
            WhiteMultiline05
        }

        /// <summary>
        /// Whether the sub image shows; the values index the texts' size[] and position[].
        /// </summary>
        internal enum EnableSubImageState
        {
            Hide = 0,
            Show = 1
        }

        /// <summary>
        /// What the loading view shows.
        /// </summary>
        public enum LoadingTypes
        {
            Loading = 0,
            ProgressCircle = 1
        }
    }
}
