/*
 * Merges caller-supplied attribute sets into the control's stored imageItemAttrs, then pushes that
 * merged state onto the child views. Each Update*Attributes method takes an ImageItem.Attributes
 * and returns early when its part is null. Otherwise it creates the stored sub-object on first use
 * and copies only the non-null fields, so a partial set overrides just what it names and keeps
 * earlier values. UpdateProgressBarStyle swaps in progress bar attributes looked up by style name
 * and high-contrast flag. ApplyAttributes then runs a fixed chain of Apply* steps, beginning with
 * ApplyRootView, which sizes rootView from the control size and rootMargin.
 */
#define TV_NUI_INFO

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.UIComponents;

namespace Tizen.TV.NUI
{
    public partial class ImageItem : Control
    {
        /// <summary>
        /// Merges the sub-image part of attrs into imageItemAttrs.SubImageAttrs. attrs itself must
        /// be non-null, because its members are read without a check. A null SubImageAttrs leaves
        /// the stored state untouched. Otherwise Size, Position and URL each overwrite the stored
        /// value only when non-null, so a call that sets just URL keeps a Size and Position merged
        /// earlier.
        /// </summary>
        private void UpdateSubImageAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.SubImageAttrs == null)
            {
                return;
            }

            // Creating the stored object on first use means the assignments below never write
            // through a null reference, whichever Update call arrives first.
            if (imageItemAttrs.SubImageAttrs == null)
            {
                imageItemAttrs.SubImageAttrs = new ImageAttributes();
            }

            TNLog.I("update SubImage attributes");
            if (attrs.SubImageAttrs.Size != null )
            {
                imageItemAttrs.SubImageAttrs.Size = attrs.SubImageAttrs.Size;
            }
            if (attrs.SubImageAttrs.Position != null )
            {
                imageItemAttrs.SubImageAttrs.Position = attrs.SubImageAttrs.Position;
            }
            if (attrs.SubImageAttrs.URL != null)
            {
                imageItemAttrs.SubImageAttrs.URL = attrs.SubImageAttrs.URL;
            }
        }

        /// <summary>
        /// Uses the same merge pattern for the progress bar view, but carries over only Size and
        /// Position. The nested ProgressBarAttrs is not read from attrs here;
        /// UpdateProgressBarStyle sets it from the style set instead.
        /// </summary>
        private void UpdateProgressBarAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.ProgressBarViewAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.ProgressBarViewAttrs == null)
            {
                imageItemAttrs.ProgressBarViewAttrs = new ProgressBarViewAttributes();
            }

            TNLog.I("update ProgressBar attributes");
            if (attrs.ProgressBarViewAttrs.Size != null )
            {
                imageItemAttrs.ProgressBarViewAttrs.Size = attrs.ProgressBarViewAttrs.Size;
            }
            if (attrs.ProgressBarViewAttrs.Position != null )
            {
                imageItemAttrs.ProgressBarViewAttrs.Position = attrs.ProgressBarViewAttrs.Position;
            }
        }

        /// <summary>
        /// Replaces the progress bar's nested attributes with the set that StyleSet returns for the
        /// current progressBarStyle. It does nothing until ProgressBarViewAttrs exists, for example
        /// after UpdateProgressBarAttributes has received a progress bar part. progressBarStyle is
        /// cast to int to index progressBarStyleName, so every value it can hold must map to an
        /// in-range entry of that array.
        /// </summary>
        private void UpdateProgressBarStyle()
        {
            if (imageItemAttrs.ProgressBarViewAttrs == null)
            {
                return;
            }

            TNLog.I("progressBarStyle = " + progressBarStyle);
            if (imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs == null)
            {
                TNLog.I("imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs == null");
                imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs = new ProgressBar.Attributes();
            }
            // highContrast stays false when no high-contrast state has been merged into
            // imageItemAttrs, so an unset nullable value asks for the normal variant of the style.
            bool highContrast = false;
            if (imageItemAttrs.highContrastState != null)
            {
                highContrast = imageItemAttrs.highContrastState.Value;
            }
            string styleName = progressBarStyleName[(int)progressBarStyle];
            TNLog.I("styleName = " + styleName + ", highContrastState = " + highContrast);
            // The style is requested with EnlargeType.All and the high-contrast flag. The `as`
            // cast yields null when the returned object is not a ProgressBar.Attributes, and that
            // result is stored as it is, replacing whatever the branch above created.
            imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs = StyleSet.GetAttribute(styleName, null, false, Tizen.TV.NUI.EnlargeType.All, highContrast) as ProgressBar.Attributes;
        }

        /// <summary>
        /// Merges the loading view part: Size and BackgroundColor directly, then the nested loading
        /// animation and progress circle settings. Only the outer LoadingViewAttrs is created here.
        /// The stored LoadingAttrs, ProgressCircleAttrs with its ImageList, and TextAttrs are
        /// written without being created, so they must already be non-null whenever the matching
        /// source part is supplied.
        /// </summary>
        private void UpdateLoadingViewAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.LoadingViewAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.LoadingViewAttrs == null)
            {
                imageItemAttrs.LoadingViewAttrs = new LoadingViewAttributes();
            }

            TNLog.I("update LoadingView attributes");
            if (attrs.LoadingViewAttrs.Size != null )
            {
                imageItemAttrs.LoadingViewAttrs.Size = attrs.LoadingViewAttrs.Size;
            }
            if (attrs.LoadingViewAttrs.BackgroundColor != null)
            {
                imageItemAttrs.LoadingViewAttrs.BackgroundColor = attrs.LoadingViewAttrs.BackgroundColor;
            }
            if (attrs.LoadingViewAttrs.LoadingAttrs != null)
            {
                // ImageArray is copied element by element into a fresh array of the same length,
                // so later changes to the caller's array do not reach the stored one. An empty
                // source array produces an empty stored array; the checkbox frame arrays below
                // skip length 0 instead.
                if (attrs.LoadingViewAttrs.LoadingAttrs.ImageArray != null)
                {
                    int length = attrs.LoadingViewAttrs.LoadingAttrs.ImageArray.Length;
                    TNLog.I("LoadingAttrs.ImageArray, length = " + length);
                    imageItemAttrs.LoadingViewAttrs.LoadingAttrs.ImageArray = new string[length];
                    for (int i = 0; i < length; i++)
                    {
                        imageItemAttrs.LoadingViewAttrs.LoadingAttrs.ImageArray[i] = attrs.LoadingViewAttrs.LoadingAttrs.ImageArray[i];
                    }
                }
                // FPS is applied only when set, so a call that changes only the frames keeps the
                // previous frame rate.
                if (attrs.LoadingViewAttrs.LoadingAttrs.FPS != null)
                {
                    TNLog.I("LoadingAttrs.FPS = " + attrs.LoadingViewAttrs.LoadingAttrs.FPS);
                    imageItemAttrs.LoadingViewAttrs.LoadingAttrs.FPS = attrs.LoadingViewAttrs.LoadingAttrs.FPS;
                }
            }
            if (attrs.LoadingViewAttrs.ProgressCircleAttrs != null)
            {
                // A non-empty ImageList replaces the stored list's contents: the list is cleared,
                // then refilled in source order. A source list with a count of 0 leaves the stored
                // images unchanged, so an empty list cannot be used to clear them.
                if (attrs.LoadingViewAttrs.ProgressCircleAttrs.ImageList != null)
                {
                    int count = attrs.LoadingViewAttrs.ProgressCircleAttrs.ImageList.Count;
                    TNLog.I("ProgressCircleAttrs.ImageList, count = " + count);
                    if (count > 0)
                    {
                        imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.ImageList.Clear();
                        for (int i = 0; i < count; i++)
                        {
                            imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.ImageList.Add(attrs.LoadingViewAttrs.ProgressCircleAttrs.ImageList[i]);
                        }
                    }
                }
                // StateTextEnable, like the text fields below, uses the null-means-keep rule, so
                // false is a real value that overrides an earlier true.
                if (attrs.LoadingViewAttrs.ProgressCircleAttrs.StateTextEnable != null)
                {
                    imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.StateTextEnable = attrs.LoadingViewAttrs.ProgressCircleAttrs.StateTextEnable;
                }
                // The source TextAttrs is dereferenced without a null check, so a caller that
                // supplies ProgressCircleAttrs must also supply a non-null TextAttrs. Each of
                // FontFamily, TextColor and PointSize is copied only when set.
                if (attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.FontFamily != null)
                {
                    imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.FontFamily = attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.FontFamily;
                }
                if (attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.TextColor != null)
                {
                    imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.TextColor = attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.TextColor;
                }
                if (attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.PointSize != null)
                {
                    imageItemAttrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.PointSize = attrs.LoadingViewAttrs.ProgressCircleAttrs.TextAttrs.PointSize;
                }
            }
        }

        /// <summary>
        /// Merges the checkbox view's Size and Position, then the nested CheckBox.Attributes,
        /// creating each missing level (view, checkbox, per-state image attributes) before writing
        /// into it. The four state images (checked, unchecked, disabled checked, disabled
        /// unchecked) each follow the same steps: ResourceURL is copied when non-null, and Size is
        /// rebuilt from width and height. The in and out frame arrays follow.
        /// </summary>
        private void UpdateCheckBoxAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.CheckBoxViewAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.CheckBoxViewAttrs == null)
            {
                imageItemAttrs.CheckBoxViewAttrs = new CheckBoxViewAttributes();
            }

            TNLog.I("update CheckBox view attributes");
            if (attrs.CheckBoxViewAttrs.Size != null )
            {
                imageItemAttrs.CheckBoxViewAttrs.Size = attrs.CheckBoxViewAttrs.Size;
            }
            if (attrs.CheckBoxViewAttrs.Position != null )
            {
                imageItemAttrs.CheckBoxViewAttrs.Position = attrs.CheckBoxViewAttrs.Position;
            }
            if (attrs.CheckBoxViewAttrs.CheckBoxAttrs != null)
            {
                // The checkbox attributes are created only when the caller supplies some, so a
                // view-only update never adds an empty nested set.
                if (imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs == null)
                {
                    imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs = new CheckBox.Attributes();
                }

                TNLog.I("update CheckBox attributes");

                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes != null)
                {
                    TNLog.I("CheckImageAttributes != null");
                    if (imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes == null)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes = new Tizen.TV.NUI.ImageAttributes();
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.ResourceURL != null)
                    {
                        string url = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.ResourceURL;
                        TNLog.I("CheckImageAttributes.ResourceURL = " + url);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.ResourceURL = url;
                    }
                    // Size is rebuilt as a new Tizen.NUI.Size from width and height with depth
                    // forced to 0, so any depth the caller gave is dropped. For example, a source
                    // size of (48, 48, 5) is stored as (48, 48, 0).
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.Size != null)
                    {
                        float width = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.Size.Width;
                        float height = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.Size.Height;
                        TNLog.I("CheckImageAttributes.Size, width = " + width + ", height = " + height);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckImageAttributes.Size = new Tizen.NUI.Size(width, height, 0.0f);
                    }
                }
                // The unchecked image follows the same rules as the checked image: it is created
                // on first use, its URL is kept unless a new one is given, and its size is rebuilt
                // with zero depth.
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes != null)
                {
                    TNLog.I("UnCheckImageAttributes != null");
                    if (imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes == null)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes = new Tizen.TV.NUI.ImageAttributes();
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.ResourceURL != null)
                    {
                        string url = attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.ResourceURL;
                        TNLog.I("UnCheckImageAttributes.ResourceURL = " + url);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.ResourceURL = url;
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.Size != null)
                    {
                        float width = attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.Size.Width;
                        float height = attrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.Size.Height;
                        TNLog.I("UnCheckImageAttributes.Size, width = " + width + ", height = " + height);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.UnCheckImageAttributes.Size = new Tizen.NUI.Size(width, height, 0.0f);
                    }
                }
                // The disabled checked image is handled the same way, independently of the enabled
                // images, so one state can change without touching the others.
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes != null)
                {
                    TNLog.I("DisabledCheckImageAttributes != null");
                    if (imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes == null)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes = new Tizen.TV.NUI.ImageAttributes();
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.ResourceURL != null)
                    {
                        string url = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.ResourceURL;
                        TNLog.I("DisabledCheckImageAttributes.ResourceURL = " + url);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.ResourceURL = url;
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.Size != null)
                    {
                        float width = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.Size.Width;
                        float height = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.Size.Height;
                        TNLog.I("DisabledCheckImageAttributes.Size, width = " + width + ", height = " + height);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledCheckImageAttributes.Size = new Tizen.NUI.Size(width, height, 0.0f);
                    }
                }
                // The disabled unchecked image completes the four states with the same create,
                // copy-URL and rebuild-size steps.
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes != null)
                {
                    TNLog.I("DisabledUnCheckImageAttributes != null");
                    if (imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes == null)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes = new Tizen.TV.NUI.ImageAttributes();
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.ResourceURL != null)
                    {
                        string url = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.ResourceURL;
                        TNLog.I("DisabledUnCheckImageAttributes.ResourceURL = " + url);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.ResourceURL = url;
                    }
                    if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.Size != null)
                    {
                        float width = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.Size.Width;
                        float height = attrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.Size.Height;
                        TNLog.I("DisabledUnCheckImageAttributes.Size, width = " + width + ", height = " + height);
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.DisabledUnCheckImageAttributes.Size = new Tizen.NUI.Size(width, height, 0.0f);
                    }
                }
                // CheckInImageArray is replaced only by a non-empty array, copied element by
                // element. A length of 0 is logged and keeps the previously stored frames.
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckInImageArray != null)
                {
                    int length = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckInImageArray.Length;
                    TNLog.I("CheckBoxAttrs.CheckInImageArray, length = " + length);
                    if (length > 0)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckInImageArray = new string[length];
                        for (int i = 0; i < length; i++)
                        {
                            imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckInImageArray[i] = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckInImageArray[i];
                        }
                    }
                }
                // CheckOutImageArray follows the same rule: a non-empty source replaces the stored
                // frames with a fresh copy, and an empty one changes nothing.
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckOutImageArray != null)
                {
                    int length = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckOutImageArray.Length;
                    TNLog.I("CheckBoxAttrs.CheckOutImageArray, length = " + length);
                    if (length > 0)
                    {
                        imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckOutImageArray = new string[length];
                        for (int i = 0; i < length; i++)
                        {
                            imageItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckOutImageArray[i] = attrs.CheckBoxViewAttrs.CheckBoxAttrs.CheckOutImageArray[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges per-icon Size, Position and URL into the stored icon slots by index. Null source
        /// entries are skipped, so a caller can update slot 2 alone by passing nulls in slots 0 and
        /// 1. The stored IconAttributesArray and its elements are written without being created
        /// here, so they must already exist for every index processed.
        /// </summary>
        private void UpdateInformationIconAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.InformationIconAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.InformationIconAttrs == null)
            {
                imageItemAttrs.InformationIconAttrs = new InformationIconAttributes();
            }

            TNLog.I("update InformationIcon attributes");
            if (attrs.InformationIconAttrs.IconAttributesArray != null)
            {
                int length = attrs.InformationIconAttrs.IconAttributesArray.Length;
                // Caps the number of entries read at four. A source of six elements updates slots
                // 0 to 3 and ignores 4 and 5; a source of two updates only slots 0 and 1.
                if (length > 4)
                {
                    length = 4;
                }
                for (int i = 0; i < length; i++)
                {
                    if (attrs.InformationIconAttrs.IconAttributesArray[i] != null )
                    {
                        if (attrs.InformationIconAttrs.IconAttributesArray[i].Size != null )
                        {
                            imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size = attrs.InformationIconAttrs.IconAttributesArray[i].Size;
                        }
                        if (attrs.InformationIconAttrs.IconAttributesArray[i].Position != null )
                        {
                            imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position = attrs.InformationIconAttrs.IconAttributesArray[i].Position;
                        }
                        if (attrs.InformationIconAttrs.IconAttributesArray[i].URL != null)
                        {
                            imageItemAttrs.InformationIconAttrs.IconAttributesArray[i].URL = attrs.InformationIconAttrs.IconAttributesArray[i].URL;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same merge as the sub image, with two more fields, height and BackgroundColor.
        /// Any field left null keeps its earlier value.
        /// </summary>
        private void UpdateSubIconAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.SubIconAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.SubIconAttrs == null)
            {
                imageItemAttrs.SubIconAttrs = new ImageAttributes();
            }

            TNLog.I("update SubIcon attributes");
            if (attrs.SubIconAttrs.Size != null )
            {
                imageItemAttrs.SubIconAttrs.Size = attrs.SubIconAttrs.Size;
            }
            if (attrs.SubIconAttrs.Position != null )
            {
                imageItemAttrs.SubIconAttrs.Position = attrs.SubIconAttrs.Position;
            }
            if (attrs.SubIconAttrs.URL != null)
            {
                imageItemAttrs.SubIconAttrs.URL = attrs.SubIconAttrs.URL;
            }
            if (attrs.SubIconAttrs.height != null)
            {
                imageItemAttrs.SubIconAttrs.height = attrs.SubIconAttrs.height;
            }
            if (attrs.SubIconAttrs.BackgroundColor != null)
            {
                imageItemAttrs.SubIconAttrs.BackgroundColor = attrs.SubIconAttrs.BackgroundColor;
            }
        }

        /// <summary>
        /// Merges the dim-in and dim-out durations and opacities. Each is copied only when set, so
        /// a caller can change the dim-in duration alone and keep the rest.
        /// </summary>
        private void UpdateAnimationAttributes(ImageItem.Attributes attrs)
        {
            if (attrs.AnimationAttrs == null)
            {
                return;
            }

            if (imageItemAttrs.AnimationAttrs == null)
            {
                imageItemAttrs.AnimationAttrs = new AnimationAttributes();
            }

            TNLog.I("update Animation attributes");
            if (attrs.AnimationAttrs.DimInDuration != null)
            {
                imageItemAttrs.AnimationAttrs.DimInDuration = attrs.AnimationAttrs.DimInDuration;
            }
            if (attrs.AnimationAttrs.DimInOpacity != null)
            {
                imageItemAttrs.AnimationAttrs.DimInOpacity = attrs.AnimationAttrs.DimInOpacity;
            }
            if (attrs.AnimationAttrs.DimOutDuration != null)
            {
                imageItemAttrs.AnimationAttrs.DimOutDuration = attrs.AnimationAttrs.DimOutDuration;
            }
            if (attrs.AnimationAttrs.DimOutOpacity != null)
            {
                imageItemAttrs.AnimationAttrs.DimOutOpacity = attrs.AnimationAttrs.DimOutOpacity;
            }
        }

        /// <summary>
        /// Copies each set internal field of attrs onto imageItemAttrs with the same
        /// null-means-keep rule, but without nested merging: fields such as rootMargin or
        /// progressCircleSizeArray are replaced as whole values. The highContrastState stored here
        /// is the flag that UpdateProgressBarStyle reads, so a new contrast state reaches the
        /// progress bar only if this runs before that method.
        /// </summary>
        void UpdateInternalAttributes(Attributes attrs)
        {
            TNLog.I("update internal attributes");
            if (attrs.rootMargin != null)
            {
                imageItemAttrs.rootMargin = attrs.rootMargin;
            }
            if ( attrs.typeState != null )
            {
                imageItemAttrs.typeState = attrs.typeState;
            }
            if (attrs.mainTextStyle != null)
            {
                imageItemAttrs.mainTextStyle = attrs.mainTextStyle;
            }
            if (attrs.subText1Style != null)
            {
                imageItemAttrs.subText1Style = attrs.subText1Style;
            }
            if (attrs.subText2Style != null)
            {
                imageItemAttrs.subText2Style = attrs.subText2Style;
            }
            if (attrs.gap1ForMultiline03 != null)
            {
                imageItemAttrs.gap1ForMultiline03 = attrs.gap1ForMultiline03;
            }
            if (attrs.gap2ForMultiline03 != null)
            {
                imageItemAttrs.gap2ForMultiline03 = attrs.gap2ForMultiline03;
            }
            
            if (attrs.subIconYForMultiline03 != null)
            {
                imageItemAttrs.subIconYForMultiline03 = attrs.subIconYForMultiline03;
            }
            
            if (attrs.enlargeState != null)
            {
                imageItemAttrs.enlargeState = attrs.enlargeState;
            }
            // A stored false is kept as a real value rather than treated as unset, because the
            // check is on null and not on the flag itself.
            if (attrs.highContrastState != null)
            {

                imageItemAttrs.highContrastState = attrs.highContrastState;
            }
            if (attrs.inlineBGImageBorderFor9Patch != null)
            {

                imageItemAttrs.inlineBGImageBorderFor9Patch = attrs.inlineBGImageBorderFor9Patch;
            }
            if (attrs.loadingStyle != null)
            {
                imageItemAttrs.loadingStyle = attrs.loadingStyle;
            }
            if (attrs.progressCircleStyle != null)
            {
                imageItemAttrs.progressCircleStyle = attrs.progressCircleStyle;
            }
            if (attrs.checkBoxStyle != null)
            {
                imageItemAttrs.checkBoxStyle = attrs.checkBoxStyle;
            }
            if (attrs.progressCircleSizeArray != null)
            {
                imageItemAttrs.progressCircleSizeArray = attrs.progressCircleSizeArray;
            }
            if (attrs.mainImageBgDefaultColor != null)
            {
                imageItemAttrs.mainImageBgDefaultColor = attrs.mainImageBgDefaultColor;
            }
        }

        /// <summary>
        /// Pushes the merged attribute state onto the child views in a fixed order. ApplyRootView
        /// runs first and is the step that sets rootSize from the control's own size. The remaining
        /// steps cover images, texts, then the information icons, progress bar, loading view and
        /// checkbox.
        /// </summary>
        private void ApplyAttributes()
        {
            TNLog.I("Apply components attributes...");


            ApplyRootView();
            ApplyBGImage();

            ApplyMainImageBgView();
            ApplyMainImage();
            
            ApplyInlineBGImage();
            ApplySubIcon();
            ApplySubImage();
           
            ApplyMainText();
            ApplySubText1();
            ApplySubText2();

            ApplyInformationIcon();
             ApplyProgressBar();
            ApplyLoadingView();
            ApplyCheckBox();
        }

        /// <summary>
        /// Sizes rootView to the control's Size2D less rootMargin, which is read as left, top,
        /// right and bottom at indexes 0 to 3, and stores the same size in rootSize. If rootView
        /// does not exist yet, it returns at once and rootSize keeps its previous value.
        /// </summary>
        private void ApplyRootView()
        {
            if (rootView == null)
            {
                return;
            }

            int thisWidth = base.Size2D.Width;
            int thisHeight = base.Size2D.Height;

            TNLog.I("thisWidth = " + thisWidth + ", thisHeight = " + thisHeight);

            if ( imageItemAttrs.rootMargin != null )
            {
                // rootMargin must hold at least four entries. The int casts truncate any
                // fractional margin toward zero, so a margin of 4.7 counts as 4.
                int left = (int)imageItemAttrs.rootMargin[0];
                int top = (int)imageItemAttrs.rootMargin[1];
                int right = (int)imageItemAttrs.rootMargin[2];
                int bottom = (int)imageItemAttrs.rootMargin[3];

                TNLog.I("left = " + left + ", top = " + top + ", right = " + right + ", bottom = " + bottom);

                // Example: a 400×300 control with margins (10, 20, 10, 20) gives a root of
                // 380×260. Nothing clamps the result, so margins larger than the control size give
                // a negative width or height, as width 100 with left and right of 60 gives −20.
                int rootWidth = thisWidth - left - right;
                int rootHeight = thisHeight - top - bottom;

                rootSize = new Tizen.NUI.Size2D(rootWidth, rootHeight);

                rootView.Size2D = new Tizen.NUI.Size2D(rootWidth, rootHeight);

                TNLog.I("rootWidth = " + rootWidth + ", rootHeight = " + rootHeight);
            }
            else
            {
                // Without a margin the root fills the whole control, and rootSize matches Size2D.
                rootSize = new Tizen.NUI.Size2D(thisWidth, thisHeight);

                rootView.Size2D = new Tizen.NUI.Size2D(thisWidth, thisHeight);
            }
        }
    }
}
