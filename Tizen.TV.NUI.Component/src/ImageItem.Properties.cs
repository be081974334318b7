using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The part of ImageItem that holds its state, its public surface, the merge of new attributes
    /// and the layout of the background, the images, the texts and the overlays (progress bar,
    /// loading view, check box). The look comes from the attributes (given, or those of a style
    /// such as C_ImageItem_WhiteSingleline02); the contents and states set here are kept and
    /// applied on top of them, also when the attributes come later.
    /// </summary>
    public partial class ImageItem : Control
    {
        private static readonly string[] progressBarStyleName =
        {
            "C_ProgressBar_White",
            "C_ProgressBar_WhiteBuffering",
            "C_ProgressBar_WhiteRecording",
            "C_ProgressBar_WhiteTimeShift",
            "C_ProgressBar_Black",
            "C_ProgressBar_BlackBuffering",
            "C_ProgressBar_BlackRecording",
            "C_ProgressBar_BlackTimeShift",
        };

        private Attributes imageItemAttrs = null;

        private View rootView = null;
        private Size2D rootSize = new Size2D(0, 0);
        private ImageView bgImage = null;
        private View mainImageBgView = null;
        private ImageView mainImage = null;
        private ImageView inlineBGImage = null;
        private ImageView subImage = null;
        private ImageView subIcon = null;
        private TextLabel mainText = null;
        private TextLabel subText1 = null;
        private TextLabel subText2 = null;
        private View informationRootView = null;
        private ImageView[] informationIconArray = null;
        private ProgressBar progressBar = null;
        private View loadingRootView = null;
        private Loading loading = null;
        private ProgressCircle progressCircle = null;
        private CheckBox checkBox = null;

        private AnimationPlayer dimInAniPlayer = null;
        private AnimationPlayer dimOutAniPlayer = null;

        private UIDirection uiDirection = UIDirection.LTR;

        private bool isFocused = false;
        private bool isSelected = false;
        private bool isEnabled = true;
        private bool isEditabled = false;
        private bool isSubImageEnabled = false;
        private bool isProgressBarEnabled = false;
        private bool isLoadingEnabled = false;
        // Set by a change of StateEnabled; PlayDimAnimation plays once for it and clears it.
        private bool isPlayDimAniByStateChanged = false;
        // Whether the main text's style lets it scroll (see ApplyMainTextAttrsByStyle).
        private bool enableScroll = false;

        private string mainImageURL = null;
        private string subImageURL = null;
        private string subIconURL = null;
        private float? subIconOpacity = null;
        private float? subIconWidth = null;
        private string mainTextContent = null;
        private string subText1Content = null;
        private string subText2Content = null;
        private string[] informationIconURLArray = null;

        private LoadingTypes loadingType = LoadingTypes.Loading;
        private ProgressBar.Style progressBarStyle = ProgressBar.Style.White;
        private uint? progressBarMinValue = null;
        private uint? progressBarMaxValue = null;
        private uint? progressBarCurrentValue = null;
        private uint? progressCircleMaxValue = null;
        private uint? progressCircleCurrentValue = null;

        private EventHandler<MainImageLoadingStatusChangedEventArgs> mainImageLoadingStatusChangedHandler;

        private static ImageItem CreateInstance()
        {
            return new ImageItem();
        }

        /// <summary>
        /// Creates an image item with the given attributes; without them it shows nothing until
        /// Update gives them.
        /// </summary>
        public ImageItem(Attributes attrs = null) : base(attrs, "ImageItem")
        {
            TNLog.I("Create with attributes");
            Initialize();
        }

        /// <summary>
        /// Creates an image item with the attributes of a style, taken for its size when it is
        /// first shown.
        /// </summary>
        public ImageItem(string style) : base(style, "ImageItem")
        {
            TNLog.I("Create with style, style = " + style);
            Initialize();
        }

        /// <summary>
        /// Raised when the main image has loaded, or failed to.
        /// </summary>
        public event EventHandler<MainImageLoadingStatusChangedEventArgs> MainImageLoadingStatusChangedEvent
        {
            add
            {
                mainImageLoadingStatusChangedHandler += value;
            }
            remove
            {
                mainImageLoadingStatusChangedHandler -= value;
            }
        }

        /// <summary>
        /// The main image; it overrides the image of the attributes.
        /// </summary>
        public string MainImageURL
        {
            get
            {
                return mainImageURL;
            }
            set
            {
                mainImageURL = value;
                ApplyMainImage();
            }
        }

        /// <summary>
        /// The sub image (a logo beside the texts). An image shows it and moves the texts beside
        /// it; null or empty hides it and gives the room back.
        /// </summary>
        public string SubImageURL
        {
            get
            {
                return subImageURL;
            }
            set
            {
                subImageURL = value;
                bool enabled = !string.IsNullOrEmpty(value);
                bool changed = (enabled != isSubImageEnabled);
                isSubImageEnabled = enabled;
                ApplySubImage();
                if (changed)
                {
                    UpdateSubImageForStyle();
                }
            }
        }

        /// <summary>
        /// The sub icon; it overrides the image of the attributes.
        /// </summary>
        public string SubIconURL
        {
            get
            {
                return subIconURL;
            }
            set
            {
                subIconURL = value;
                ApplySubIcon();
                UpdateSubText1ForStyle();
            }
        }

        /// <summary>
        /// The sub icon's width; without it the icon is as wide as it is high.
        /// </summary>
        public float SubIconWidth
        {
            get
            {
                return subIconWidth ?? 0;
            }
            set
            {
                subIconWidth = value;
                UpdateSubText1ForStyle();
            }
        }

        public float SubIconOpacity
        {
            get
            {
                return subIconOpacity ?? 1.0f;
            }
            set
            {
                subIconOpacity = value;
                if (subIcon != null)
                {
                    subIcon.Opacity = value;
                }
            }
        }

        public string MainText
        {
            get
            {
                return mainTextContent;
            }
            set
            {
                mainTextContent = value;
                if (mainText != null)
                {
                    mainText.Text = value ?? (imageItemAttrs.MainTextAttrs?.Text ?? string.Empty);
                    UpdateMainTextScroll();
                }
            }
        }

        public string SubText1
        {
            get
            {
                return subText1Content;
            }
            set
            {
                subText1Content = value;
                if (subText1 != null)
                {
                    subText1.Text = value ?? (imageItemAttrs.SubText1Attrs?.Text ?? string.Empty);
                }
            }
        }

        public string SubText2
        {
            get
            {
                return subText2Content;
            }
            set
            {
                subText2Content = value;
                if (subText2 != null)
                {
                    subText2.Text = value ?? (imageItemAttrs.SubText2Attrs?.Text ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// The images of the information icons, at most four; they replace the icons shown before.
        /// </summary>
        public string[] InformationIconURLArray
        {
            get
            {
                return informationIconURLArray;
            }
            set
            {
                informationIconURLArray = value;
                InitializeInformationIcon();
                ApplyInformationIcon();
            }
        }

        public bool StateFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                if (isFocused == value)
                {
                    return;
                }

                isFocused = value;
                UpdateFocusedState();
            }
        }

        public bool StateSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                UpdateSelectedState();
            }
        }

        /// <summary>
        /// A disabled item dims (and an enabled one comes back) with the dim animation.
        /// </summary>
        public bool StateEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                isPlayDimAniByStateChanged = true;
                UpdateEnabledState();
            }
        }

        /// <summary>
        /// An editable item shows a check box whose check follows the selection.
        /// </summary>
        public bool StateEditabled
        {
            get
            {
                return isEditabled;
            }
            set
            {
                isEditabled = value;
                ApplyCheckBox();
            }
        }

        /// <summary>
        /// Whether the progress bar shows.
        /// </summary>
        public bool StateProgressBarEnabled
        {
            get
            {
                return isProgressBarEnabled;
            }
            set
            {
                isProgressBarEnabled = value;
                ApplyProgressBar();
            }
        }

        /// <summary>
        /// Whether the loading view shows (what it shows is LoadingType).
        /// </summary>
        public bool StateLoadingEnabled
        {
            get
            {
                return isLoadingEnabled;
            }
            set
            {
                isLoadingEnabled = value;
                ApplyLoadingView();
            }
        }

        public LoadingTypes LoadingType
        {
            get
            {
                return loadingType;
            }
            set
            {
                loadingType = value;
                UpdateLoadingState();
            }
        }

        /// <summary>
        /// The look of the progress bar.
        /// </summary>
        public ProgressBar.Style ProgressBarStyle
        {
            get
            {
                return progressBarStyle;
            }
            set
            {
                progressBarStyle = value;
                UpdateProgressBarStyle();
                ApplyProgressBar();
            }
        }

        public uint? ProgressBarMinValue
        {
            get
            {
                return progressBarMinValue;
            }
            set
            {
                progressBarMinValue = value;
                UpdateProgressBarMinValue();
            }
        }

        public uint? ProgressBarMaxValue
        {
            get
            {
                return progressBarMaxValue;
            }
            set
            {
                progressBarMaxValue = value;
                UpdateProgressBarMaxValue();
            }
        }

        public uint? ProgressBarCurrentValue
        {
            get
            {
                return progressBarCurrentValue;
            }
            set
            {
                progressBarCurrentValue = value;
                UpdateProgressBarCurrentValue();
            }
        }

        public uint? ProgressCircleMaxValue
        {
            get
            {
                return progressCircleMaxValue;
            }
            set
            {
                progressCircleMaxValue = value;
                UpdateProgressCircleMaxValue();
            }
        }

        public uint? ProgressCircleCurrentValue
        {
            get
            {
                return progressCircleCurrentValue;
            }
            set
            {
                progressCircleCurrentValue = value;
                UpdateProgressCircleCurrentValue();
            }
        }

        /// <summary>
        /// An image item that has the key focus itself shows the focused look.
        /// </summary>
        public override void OnFocusGained()
        {
            StateFocused = true;
        }

        public override void OnFocusLost()
        {
            StateFocused = false;
        }

        /// <summary>
        /// Merges the given attributes into the current ones and lays the item out again.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            TNLog.I("Update with attributes");
            UpdateAttributes(newAttrs);
            ApplyAttributes();
            ApplyDimAnimation();
            UpdateTextStyleByState();
            EnableInlineBGImageShow();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
                if (mainImage != null)
                {
                    mainImage.ResourceLoaded -= OnMainImageLoaded;
                }
                dimInAniPlayer?.Dispose();
                dimOutAniPlayer?.Dispose();
                dimInAniPlayer = null;
                dimOutAniPlayer = null;
                loading?.Stop();

                foreach (View view in new View[] { rootView, bgImage })
                {
                    if (view != null)
                    {
                        Remove(view);
                        view.Dispose();
                    }
                }
                rootView = null;
                bgImage = null;
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            imageItemAttrs = new Attributes();

            // The background may reach past the item (borderArray), so it is the item's own child,
            // centred on it; the contents sit in rootView inside the margins.
            bgImage = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "BGImage",
            };
            Add(bgImage);

            rootView = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "RootView",
            };
            Add(rootView);

            mainImageBgView = NewPart(new View(), "MainImageBG");
            mainImage = NewPart(new ImageView(), "MainImage") as ImageView;
            mainImage.ResourceLoaded += OnMainImageLoaded;

            informationRootView = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                Name = "InformationRootView",
            };
            rootView.Add(informationRootView);

            dimInAniPlayer = new AnimationPlayer(rootView, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            dimOutAniPlayer = new AnimationPlayer(rootView, TVMotionType.DimOut, AnimatorType.NUIAnimator);

            uiDirection = SystemProperty.Instance.UIDirection;
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
        }

        /// <summary>
        /// Adds a part to rootView, placed from its top-left corner.
        /// </summary>
        private View NewPart(View view, string name)
        {
            view.PositionUsesPivotPoint = true;
            view.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            view.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            view.Name = name;
            rootView.Add(view);
            return view;
        }

        private void InitializeMainText()
        {
            if (mainText == null)
            {
                mainText = NewPart(new TextLabel { MatchSystemLanguageDirection = true }, "MainText") as TextLabel;
            }
        }

        private void InitializeSubText1()
        {
            if (subText1 == null)
            {
                subText1 = NewPart(new TextLabel { MatchSystemLanguageDirection = true }, "SubText1") as TextLabel;
            }
        }

        private void InitializeSubText2()
        {
            if (subText2 == null)
            {
                subText2 = NewPart(new TextLabel { MatchSystemLanguageDirection = true }, "SubText2") as TextLabel;
            }
        }

        private void InitializeSubIcon()
        {
            if (subIcon == null)
            {
                subIcon = NewPart(new ImageView(), "SubIcon") as ImageView;
                if (subIconOpacity.HasValue)
                {
                    subIcon.Opacity = subIconOpacity.Value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the information icons, one for each URL (at most four); the old ones are
        /// removed. A null array only removes them.
        /// </summary>
        private void InitializeInformationIcon()
        {
            if (informationIconArray != null)
            {
                foreach (ImageView icon in informationIconArray)
                {
                    informationRootView.Remove(icon);
                    icon.Dispose();
                }
                informationIconArray = null;
            }

            if (informationIconURLArray == null || informationIconURLArray.Length == 0)
            {
                return;
            }

            int count = Math.Min(informationIconURLArray.Length, 4);
            informationIconArray = new ImageView[count];
            for (int i = 0; i < count; i++)
            {
                informationIconArray[i] = new ImageView
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                    PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                    Name = "InformationIcon" + i,
                };
                informationRootView.Add(informationIconArray[i]);
            }
        }

        /// <summary>
        /// Merges new attributes: each part's block is merged field by field (see the Update*
        /// methods); the text blocks are replaced by copies of the new ones.
        /// </summary>
        private void UpdateAttributes(Attributes attrs)
        {
            if (attrs.BGImageAttrs != null)
            {
                if (imageItemAttrs.BGImageAttrs == null)
                {
                    imageItemAttrs.BGImageAttrs = new BGImageAttributes();
                }
                for (int i = 0; i < imageItemAttrs.BGImageAttrs.URLArray.Length; i++)
                {
                    imageItemAttrs.BGImageAttrs.URLArray[i] = attrs.BGImageAttrs.URLArray[i] ?? imageItemAttrs.BGImageAttrs.URLArray[i];
                    imageItemAttrs.BGImageAttrs.borderArray[i] = attrs.BGImageAttrs.borderArray[i] ?? imageItemAttrs.BGImageAttrs.borderArray[i];
                    imageItemAttrs.BGImageAttrs.borderArrayFor9Patch[i] = attrs.BGImageAttrs.borderArrayFor9Patch[i] ?? imageItemAttrs.BGImageAttrs.borderArrayFor9Patch[i];
                }
            }

            imageItemAttrs.MainImageAttrs = MergeImageAttributes(imageItemAttrs.MainImageAttrs, attrs.MainImageAttrs);
            imageItemAttrs.InlineBGImageAttrs = MergeImageAttributes(imageItemAttrs.InlineBGImageAttrs, attrs.InlineBGImageAttrs);
            UpdateSubImageAttributes(attrs);
            UpdateSubIconAttributes(attrs);

            if (attrs.MainTextAttrs != null)
            {
                imageItemAttrs.MainTextAttrs = attrs.MainTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.SubText1Attrs != null)
            {
                imageItemAttrs.SubText1Attrs = attrs.SubText1Attrs.Clone() as TextAttributes;
            }
            if (attrs.SubText2Attrs != null)
            {
                imageItemAttrs.SubText2Attrs = attrs.SubText2Attrs.Clone() as TextAttributes;
            }

            UpdateProgressBarAttributes(attrs);
            UpdateLoadingViewAttributes(attrs);
            UpdateCheckBoxAttributes(attrs);
            UpdateInformationIconAttributes(attrs);
            UpdateAnimationAttributes(attrs);
            UpdateInternalAttributes(attrs);
            UpdateProgressBarStyle();
        }

        /// <summary>
        /// Size, position, URL and background colour, each replaced only when given.
        /// </summary>
        private static ImageAttributes MergeImageAttributes(ImageAttributes current, ImageAttributes attrs)
        {
            if (attrs == null)
            {
                return current;
            }
            if (current == null)
            {
                current = new ImageAttributes();
            }

            current.Size = attrs.Size ?? current.Size;
            current.Position = attrs.Position ?? current.Position;
            current.URL = attrs.URL ?? current.URL;
            current.BackgroundColor = attrs.BackgroundColor ?? current.BackgroundColor;
            return current;
        }

        private static void PlaceImage(View view, ImageAttributes attrs)
        {
            if (attrs.Size != null)
            {
                view.Size2D = new Size2D((int)attrs.Size.Width, (int)attrs.Size.Height);
            }
            if (attrs.Position != null)
            {
                view.Position = new Position(attrs.Position.X, attrs.Position.Y, 0);
            }
        }

        /// <summary>
        /// The background of the state (focused or normal): its image, its size (the item grown by
        /// the state's border: left + right, top + bottom) and its 9-patch border.
        /// </summary>
        private void ApplyBGImage()
        {
            if (bgImage == null || imageItemAttrs.BGImageAttrs == null)
            {
                return;
            }

            int state = isFocused ? 1 : 0;
            BGImageAttributes attrs = imageItemAttrs.BGImageAttrs;
            if (attrs.URLArray[state] != null)
            {
                bgImage.SetImage(attrs.URLArray[state]);
            }

            float width = Size2D.Width;
            float height = Size2D.Height;
            if (attrs.borderArray[state] != null)
            {
                width += attrs.borderArray[state][0] + attrs.borderArray[state][2];
                height += attrs.borderArray[state][1] + attrs.borderArray[state][3];
            }
            bgImage.Size2D = new Size2D((int)width, (int)height);

            if (attrs.borderArrayFor9Patch[state] != null)
            {
                Vector4 border = attrs.borderArrayFor9Patch[state];
                bgImage.Border = new Rectangle((int)border[0], (int)border[1], (int)border[2], (int)border[3]);
            }
        }

        /// <summary>
        /// The plain colour behind the main image, seen until the image has loaded.
        /// </summary>
        private void ApplyMainImageBgView()
        {
            if (mainImageBgView == null || imageItemAttrs.MainImageAttrs == null)
            {
                return;
            }

            PlaceImage(mainImageBgView, imageItemAttrs.MainImageAttrs);
            if (imageItemAttrs.mainImageBgDefaultColor != null)
            {
                mainImageBgView.BackgroundColor = imageItemAttrs.mainImageBgDefaultColor;
            }
        }

        /// <summary>
        /// The main image: MainImageURL, else the URL of the attributes.
        /// </summary>
        private void ApplyMainImage()
        {
            if (mainImage == null || imageItemAttrs.MainImageAttrs == null)
            {
                return;
            }

            PlaceImage(mainImage, imageItemAttrs.MainImageAttrs);
            string url = mainImageURL ?? imageItemAttrs.MainImageAttrs.URL;
            if (url != null)
            {
                TNLog.I("main image url = " + url);
                mainImage.SetImage(url);
            }
        }

        /// <summary>
        /// The dim layer drawn over the image under the inline texts.
        /// </summary>
        private void ApplyInlineBGImage()
        {
            if (imageItemAttrs.InlineBGImageAttrs == null)
            {
                return;
            }

            if (inlineBGImage == null)
            {
                inlineBGImage = NewPart(new ImageView(), "InlineBGImage") as ImageView;
            }
            PlaceImage(inlineBGImage, imageItemAttrs.InlineBGImageAttrs);
            if (imageItemAttrs.InlineBGImageAttrs.URL != null)
            {
                inlineBGImage.SetImage(imageItemAttrs.InlineBGImageAttrs.URL);
            }
            if (imageItemAttrs.inlineBGImageBorderFor9Patch != null)
            {
                Vector4 border = imageItemAttrs.inlineBGImageBorderFor9Patch;
                inlineBGImage.Border = new Rectangle((int)border[0], (int)border[1], (int)border[2], (int)border[3]);
            }
            EnableInlineBGImageShow();
        }

        /// <summary>
        /// The inline dim layer shows while the item is focused.
        /// </summary>
        private void EnableInlineBGImageShow()
        {
            if (inlineBGImage == null)
            {
                return;
            }

            if (isFocused)
            {
                inlineBGImage.Show();
            }
            else
            {
                inlineBGImage.Hide();
            }
        }

        /// <summary>
        /// The sub image: shown with SubImageURL (else the URL of the attributes) while enabled.
        /// </summary>
        private void ApplySubImage()
        {
            if (imageItemAttrs.SubImageAttrs == null)
            {
                return;
            }

            if (subImage == null)
            {
                subImage = NewPart(new ImageView(), "SubImage") as ImageView;
            }
            PlaceImage(subImage, imageItemAttrs.SubImageAttrs);
            string url = subImageURL ?? imageItemAttrs.SubImageAttrs.URL;
            if (url != null)
            {
                subImage.SetImage(url);
            }

            if (isSubImageEnabled)
            {
                subImage.Show();
                subImage.RaiseToTop();
            }
            else
            {
                subImage.Hide();
            }

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubImage();
            }
        }

        /// <summary>
        /// Places a text part by its attributes: the single size and position, else the ones of
        /// the sub-image state; then its alignment, background and text (the content set, else the
        /// text of the attributes, else empty).
        /// </summary>
        private void ApplyTextPart(TextLabel label, TextAttributes attrs, string content)
        {
            int state = (int)SubImageState();
            if (attrs.Size != null)
            {
                label.Size2D = new Size2D((int)attrs.Size.Width, (int)attrs.Size.Height);
            }
            else if (attrs.size != null && attrs.size[state] != null)
            {
                label.Size2D = new Size2D(attrs.size[state].Width, attrs.size[state].Height);
            }

            if (attrs.Position != null)
            {
                label.Position = new Position(attrs.Position.X, attrs.Position.Y, 0);
            }
            else if (attrs.position != null && attrs.position[state] != null)
            {
                label.Position = new Position(attrs.position[state].X, attrs.position[state].Y, 0);
            }

            if (attrs.HorizontalAlignment.HasValue)
            {
                label.HorizontalAlignment = attrs.HorizontalAlignment.Value;
            }
            if (attrs.VerticalAlignment.HasValue)
            {
                label.VerticalAlignment = attrs.VerticalAlignment.Value;
            }
            if (attrs.BackgroundColor != null)
            {
                label.BackgroundColor = new Color(attrs.BackgroundColor.R, attrs.BackgroundColor.G, attrs.BackgroundColor.B, attrs.BackgroundColor.A);
            }

            label.Text = content ?? (attrs.Text ?? string.Empty);
            label.RaiseToTop();
        }

        private void ApplyMainText()
        {
            if (imageItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            InitializeMainText();
            TNLog.I("Apply MainText");
            ApplyTextPart(mainText, imageItemAttrs.MainTextAttrs, mainTextContent);
            if (imageItemAttrs.mainTextStyle != null)
            {
                ApplyMainTextAttrsByStyle();
            }
            else
            {
                ApplyAttributes(mainText, new Tizen.TV.NUI.TextAttributes { TextColor = imageItemAttrs.MainTextAttrs.TextColor, FontFamily = imageItemAttrs.MainTextAttrs.FontFamily, PointSize = imageItemAttrs.MainTextAttrs.PointSize });
            }

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutMainText();
            }
        }

        private void ApplySubText1()
        {
            if (imageItemAttrs.SubText1Attrs == null)
            {
                return;
            }

            InitializeSubText1();
            TNLog.I("Apply SubText1");
            ApplyTextPart(subText1, imageItemAttrs.SubText1Attrs, subText1Content);
            if (imageItemAttrs.subText1Style != null)
            {
                ApplySubText1AttrsByStyle();
            }
            else
            {
                ApplyAttributes(subText1, new Tizen.TV.NUI.TextAttributes { TextColor = imageItemAttrs.SubText1Attrs.TextColor, FontFamily = imageItemAttrs.SubText1Attrs.FontFamily, PointSize = imageItemAttrs.SubText1Attrs.PointSize });
            }

            // WhiteMultiline03 sizes the text by the room its sub icon leaves.
            UpdateSubText1ForStyle();

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubText1();
            }
        }

        /// <summary>
        /// The progress bar shows while enabled, with the attributes of its style and the values
        /// set on the item.
        /// </summary>
        private void ApplyProgressBar()
        {
            if (imageItemAttrs.ProgressBarViewAttrs == null)
            {
                return;
            }

            if (!isProgressBarEnabled)
            {
                progressBar?.Hide();
                return;
            }

            if (progressBar == null)
            {
                progressBar = NewPart(new ProgressBar((ProgressBar.Attributes)null), "ProgressBar") as ProgressBar;
            }
            if (imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
            {
                progressBar.Update(imageItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs);
            }
            if (imageItemAttrs.ProgressBarViewAttrs.Size != null)
            {
                progressBar.Size2D = new Size2D((int)imageItemAttrs.ProgressBarViewAttrs.Size.Width, (int)imageItemAttrs.ProgressBarViewAttrs.Size.Height);
            }
            if (imageItemAttrs.ProgressBarViewAttrs.Position != null)
            {
                progressBar.Position = new Position(imageItemAttrs.ProgressBarViewAttrs.Position.X, imageItemAttrs.ProgressBarViewAttrs.Position.Y, 0);
            }
            UpdateProgressBarMinValue();
            UpdateProgressBarMaxValue();
            UpdateProgressBarCurrentValue();
            progressBar.Show();
            progressBar.RaiseToTop();
        }

        /// <summary>
        /// The loading view, centred on the item: a shaded square holding the loading animation
        /// and the progress circle (see UpdateLoadingState for which shows).
        /// </summary>
        private void ApplyLoadingView()
        {
            LoadingViewAttributes attrs = imageItemAttrs.LoadingViewAttrs;
            if (attrs == null)
            {
                return;
            }

            if (loadingRootView == null)
            {
                loadingRootView = new View
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                    PivotPoint = Tizen.NUI.PivotPoint.Center,
                    Name = "LoadingRootView",
                };
                rootView.Add(loadingRootView);

                loading = imageItemAttrs.loadingStyle != null ? new Loading(imageItemAttrs.loadingStyle) : new Loading();
                loadingRootView.Add(loading);
                progressCircle = imageItemAttrs.progressCircleStyle != null ? new ProgressCircle(imageItemAttrs.progressCircleStyle) : new ProgressCircle();
                loadingRootView.Add(progressCircle);
                foreach (View view in new View[] { loading, progressCircle })
                {
                    view.PositionUsesPivotPoint = true;
                    view.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                    view.PivotPoint = Tizen.NUI.PivotPoint.Center;
                }
            }

            if (attrs.Size != null)
            {
                loadingRootView.Size2D = new Size2D((int)attrs.Size.Width, (int)attrs.Size.Height);
                loading.Size2D = loadingRootView.Size2D;
            }
            if (attrs.BackgroundColor != null)
            {
                loadingRootView.BackgroundColor = attrs.BackgroundColor;
            }
            if (attrs.LoadingAttrs != null && attrs.LoadingAttrs.ImageArray != null)
            {
                loading.Update(attrs.LoadingAttrs);
            }

            // The circle takes the medium size of its size table, the enlarged one when enlarge is
            // on (entries 3 to 5).
            Size2D[] circleSizes = imageItemAttrs.progressCircleSizeArray;
            int sizeIndex = ((imageItemAttrs.enlargeState ?? false) ? 3 : 0) + 1;
            if (circleSizes != null && sizeIndex < circleSizes.Length && circleSizes[sizeIndex] != null)
            {
                progressCircle.Size2D = circleSizes[sizeIndex];
            }

            UpdateProgressCircleMaxValue();
            UpdateProgressCircleCurrentValue();
            UpdateLoadingState();
            loadingRootView.RaiseToTop();
        }

        /// <summary>
        /// The check box of an editable item, its check following the selection.
        /// </summary>
        private void ApplyCheckBox()
        {
            if (!isEditabled)
            {
                checkBox?.Hide();
                return;
            }

            if (checkBox == null)
            {
                checkBox = imageItemAttrs.checkBoxStyle != null ? new CheckBox(imageItemAttrs.checkBoxStyle) : new CheckBox();
                NewPart(checkBox, "CheckBox");
            }

            CheckBoxViewAttributes attrs = imageItemAttrs.CheckBoxViewAttrs;
            if (attrs != null)
            {
                if (attrs.CheckBoxAttrs != null)
                {
                    checkBox.Update(attrs.CheckBoxAttrs);
                }
                if (attrs.Size != null)
                {
                    checkBox.Size2D = new Size2D((int)attrs.Size.Width, (int)attrs.Size.Height);
                }
                if (attrs.Position != null)
                {
                    checkBox.Position = new Position(attrs.Position.X, attrs.Position.Y, 0);
                }
            }
            UpdateCheckBoxState();
            checkBox.Show();
            checkBox.RaiseToTop();
        }

        private void UpdateCheckBoxState()
        {
            if (checkBox != null)
            {
                checkBox.CheckState = isSelected;
            }
        }

        /// <summary>
        /// Binds the dim animations to the attributes' durations and opacities; a disabled item
        /// starts dimmed.
        /// </summary>
        private void ApplyDimAnimation()
        {
            AnimationAttributes ani = imageItemAttrs.AnimationAttrs;
            if (ani == null || rootView == null)
            {
                return;
            }

            if (ani.DimInOpacity.HasValue)
            {
                dimInAniPlayer.Clear();
                dimInAniPlayer.AnimateTo(rootView, "Opacity", ani.DimInOpacity.Value, 0, (int)(ani.DimInDuration ?? 0), AnimationCurve.Basic);
            }
            if (ani.DimOutOpacity.HasValue)
            {
                dimOutAniPlayer.Clear();
                dimOutAniPlayer.AnimateTo(rootView, "Opacity", ani.DimOutOpacity.Value, 0, (int)(ani.DimOutDuration ?? 0), AnimationCurve.Basic);
            }
            rootView.Opacity = isEnabled ? (ani.DimOutOpacity ?? 1.0f) : (ani.DimInOpacity ?? rootView.Opacity);
        }

        private void RelayoutInformationIcon()
        {
            if (informationIconArray == null)
            {
                return;
            }

            foreach (ImageView icon in informationIconArray)
            {
                icon.PositionUsesPivotPoint = true;
                if (uiDirection == UIDirection.RTL)
                {
                    icon.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
                    icon.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
                }
                else
                {
                    icon.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    icon.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                }
                icon.PositionX = -icon.PositionX;
            }
        }

        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            // Each Relayout flips the sign of PositionX, so it runs once per real change.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }

            uiDirection = e.ParentUIDirection;
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
            RelayoutSubImage();
            RelayoutSubIcon();
            RelayoutInformationIcon();
        }

        private void OnMainImageLoaded(object sender, ImageView.ResourceLoadedEventArgs e)
        {
            ImageView.LoadingStatusType status = e.Status == ResourceLoadingStatusType.Ready ? ImageView.LoadingStatusType.Ready
                : (e.Status == ResourceLoadingStatusType.Failed ? ImageView.LoadingStatusType.Failed : ImageView.LoadingStatusType.Preparing);
            mainImageLoadingStatusChangedHandler?.Invoke(this, new MainImageLoadingStatusChangedEventArgs { LoadingStatusType = status });
        }
    }
}
