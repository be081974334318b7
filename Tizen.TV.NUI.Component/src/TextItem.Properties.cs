using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The part of TextItem that holds its state, its public surface, its first layout and its focus
    /// handling. The look comes from the attributes (given, or those of a style such as
    /// C_TextItem_WhiteSingleline05); the contents and states set here are kept and applied on top of
    /// them, also when the attributes come later.
    /// </summary>
    public partial class TextItem : Control
    {
        private Attributes textItemAttrs = null;

        private View rootView = null;
        private ImageView backgroundView = null;
        private ImageView listLineView = null;
        private ImageView mainIcon = null;
        private TextLabel mainText = null;
        private TextLabel subText1 = null;
        private TextLabel subText2 = null;
        private TextLabel iconText = null;
        private ImageView checkIcon = null;
        private View informationRootView = null;
        private ImageView[] informationIconArray = null;
        private ProgressBar progressBar = null;
        private Switch switchObj = null;
        private Slider slider = null;
        private CheckBox checkBox = null;

        private AnimationPlayer focusInAni = null;
        private AnimationPlayer focusOutAni = null;
        private AnimationPlayer dimInAni = null;
        private AnimationPlayer dimOutAni = null;
        private AnimationPlayer selectedInAni = null;
        private AnimationPlayer selectedOutAni = null;

        private UIDirection uiDirection = UIDirection.LTR;

        private bool isFocused = false;
        private bool isSelected = false;
        private bool isEnabled = true;
        private bool isMainIconEnabled = false;
        private bool isListLineEnabled = false;
        private bool isSubTextSlidingEnabled = false;
        private bool isMainTextEnalbeMarkup = false;
        private bool isEditabled = false;
        // Set when focus comes back while the focus-out animation still runs (see
        // PlayFocusedAnimation and OnFocusOutAniFinished).
        private bool isTriggeredByFosucIn = false;

        private MainIconTypes mainIconType = MainIconTypes.Small;
        private NormalTypes normalType = NormalTypes.Default;
        private ComponentTypes componentTypes = ComponentTypes.None;
        private float? componentWidth = null;

        private string mainTextContent = null;
        private string subText1Content = null;
        private string subText2Content = null;
        private string iconTextContent = null;
        private string mainIconURL = null;
        private Size2D mainIconSize = null;
        private string[] informationIconURLArray = null;
        private float? mainTextOccupyRatio = null;

        private bool switchState = false;
        private int? sliderMinValue = null;
        private int? sliderMaxValue = null;
        private int? sliderCurrentValue = null;
        private uint? progressBarMinValue = null;
        private uint? progressBarMaxValue = null;
        private uint? progressBarCurrentValue = null;

        // Results of the last layout, read by the layout of the parts placed after them.
        private float mainTextWidth = 0.0f;
        private float mainTextPosX = 0.0f;
        private float subText1Width = 0.0f;
        private float subText1PosX = 0.0f;

        private static TextItem CreateInstance()
        {
            return new TextItem();
        }

        /// <summary>
        /// Creates a text item with the given attributes; without them it shows nothing until
        /// Update gives them.
        /// </summary>
        public TextItem(Attributes attrs = null) : base(attrs, "TextItem")
        {
            TNLog.I("Create with attributes");
            Initialize();
        }

        /// <summary>
        /// Creates a text item with the attributes of a style, taken for its size when it is first
        /// shown.
        /// </summary>
        public TextItem(string style) : base(style, "TextItem")
        {
            TNLog.I("Create with style, style = " + style);
            Initialize();
        }

        /// <summary>
        /// The main text; it overrides the text of the attributes.
        /// </summary>
        public string MainText
        {
            get
            {
                return mainTextContent;
            }
            set
            {
                mainTextContent = value;
                ApplyMainTextContent();
                UpdateMainTextScroll();
            }
        }

        /// <summary>
        /// The first sub text. In WhiteSingleline05 its label exists only once a text is set, and the
        /// main text takes its room until then.
        /// </summary>
        public string SubText1
        {
            get
            {
                return subText1Content;
            }
            set
            {
                subText1Content = value;
                if (subText1 == null)
                {
                    ApplySubText1();
                }
                else
                {
                    ApplySubText1Content();
                    UpdateSubText1Scroll();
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
                ApplySubText2Content();
                UpdateSubText2Scroll();
            }
        }

        /// <summary>
        /// The text drawn over the main icon.
        /// </summary>
        public string IconText
        {
            get
            {
                return iconTextContent;
            }
            set
            {
                iconTextContent = value;
                ApplyIconTextContent();
            }
        }

        /// <summary>
        /// The image of the main icon; it overrides the image of the attributes. An icon with an
        /// image is shown and takes its room before the texts; null or empty hides it and gives the
        /// room back.
        /// </summary>
        public string MainIconURL
        {
            get
            {
                return mainIconURL;
            }
            set
            {
                mainIconURL = value;
                bool enabled = !string.IsNullOrEmpty(value);
                bool changed = (enabled != isMainIconEnabled);
                isMainIconEnabled = enabled;

                ApplyMainIcon();
                if (changed)
                {
                    UpdateComponentsByMainIconEnabled();
                }
            }
        }

        /// <summary>
        /// The size of the main icon; it overrides the size of the attributes and moves the texts.
        /// </summary>
        public Size MainIconSize
        {
            get
            {
                return mainIconSize == null ? null : new Size(mainIconSize.Width, mainIconSize.Height, 0);
            }
            set
            {
                mainIconSize = (value == null) ? null : new Size2D((int)value.Width, (int)value.Height);
                ApplyMainIcon();
                UpdateComponentsByMainIconEnabled();
            }
        }

        /// <summary>
        /// Whether the main icon of a multiline item is the small one (beside the main text) or the
        /// large one (beside all texts).
        /// </summary>
        public MainIconTypes MainIconType
        {
            get
            {
                return mainIconType;
            }
            set
            {
                mainIconType = value;
                ApplyAttributes();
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
                UpdateComponentsByInformationIconEnabled();
            }
        }

        /// <summary>
        /// The share of the text area the main text takes in the single-line types with a sub text
        /// beside it (0 to 1); it overrides the ratio of the style.
        /// </summary>
        public float? MainTextOccupyRatio
        {
            get
            {
                return mainTextOccupyRatio;
            }
            set
            {
                mainTextOccupyRatio = value;
                ApplyMainTextSize();
                UpdateMainTextScroll();
                ApplySubText1Size();
                ApplySubText1Position();
                UpdateSubText1Scroll();
            }
        }

        /// <summary>
        /// The focused look: the focus background fades in, the texts take their focused style and
        /// a main text wider than its box scrolls.
        /// </summary>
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

        /// <summary>
        /// The selected look: the check icon (and, when editable, the check box) shows the
        /// selection, and the texts take their selected style.
        /// </summary>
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
                if (checkBox != null)
                {
                    checkBox.CheckState = isSelected;
                }
            }
        }

        /// <summary>
        /// A disabled item is dimmed and its texts take the disabled style.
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
                UpdateEnabledState();
            }
        }

        /// <summary>
        /// Whether the divider line under the item shows.
        /// </summary>
        public bool StateListLineEnabled
        {
            get
            {
                return isListLineEnabled;
            }
            set
            {
                isListLineEnabled = value;
                ApplyListLineView();
                if (listLineView != null)
                {
                    if (isListLineEnabled)
                    {
                        listLineView.Show();
                    }
                    else
                    {
                        listLineView.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Whether sub texts wider than their boxes scroll while the item is focused.
        /// </summary>
        public bool StateSubTextSlidingEnabled
        {
            get
            {
                return isSubTextSlidingEnabled;
            }
            set
            {
                isSubTextSlidingEnabled = value;
                UpdateSubText1Scroll();
                UpdateSubText2Scroll();
            }
        }

        /// <summary>
        /// Whether the main text is read as markup.
        /// </summary>
        public bool StateMainTextMarkupEnabled
        {
            get
            {
                return isMainTextEnalbeMarkup;
            }
            set
            {
                isMainTextEnalbeMarkup = value;
                ApplyMainTextMarkup();
            }
        }

        /// <summary>
        /// An editable item shows a check box before its contents, which move right to make room.
        /// </summary>
        public bool StateEditabled
        {
            get
            {
                return isEditabled;
            }
            set
            {
                if (isEditabled == value)
                {
                    return;
                }

                isEditabled = value;
                ApplyAttributes();
            }
        }

        /// <summary>
        /// The look of the normal state of WhiteMultiline01_Expand.
        /// </summary>
        public NormalTypes NormalType
        {
            get
            {
                return normalType;
            }
            set
            {
                normalType = value;
                ApplyBgView();
            }
        }

        /// <summary>
        /// How the Expand types show the selection: the check icon (Default) or the selected
        /// background (Optional).
        /// </summary>
        public SelectedTypes SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                selectedType = value;
                UpdateCheckIconBySelectedTypeChange();
                UpdateMainTextSizeBySelectedTypeChange();
                ApplyBgView();
            }
        }

        /// <summary>
        /// The component shown at the end of the item (WhiteSingleline06, WhiteMultiline02).
        /// </summary>
        public ComponentTypes ComponentType
        {
            get
            {
                return componentTypes;
            }
            set
            {
                componentTypes = value;
                ApplyComponents();
            }
        }

        /// <summary>
        /// The room the component takes; it overrides the component's width in the attributes.
        /// </summary>
        public float? ComponentWidth
        {
            get
            {
                return componentWidth;
            }
            set
            {
                componentWidth = value;
                ApplyMainTextSize();
                UpdateMainTextScroll();
            }
        }

        public bool SwitchState
        {
            get
            {
                return switchState;
            }
            set
            {
                switchState = value;
                UpdateSwitchState();
            }
        }

        public int? SliderMinValue
        {
            get
            {
                return sliderMinValue;
            }
            set
            {
                sliderMinValue = value;
                UpdateSliderMinValue();
            }
        }

        public int? SliderMaxValue
        {
            get
            {
                return sliderMaxValue;
            }
            set
            {
                sliderMaxValue = value;
                UpdateSliderMaxValue();
            }
        }

        public int? SliderCurrentValue
        {
            get
            {
                return sliderCurrentValue;
            }
            set
            {
                sliderCurrentValue = value;
                UpdateSliderCurrentValue();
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

        /// <summary>
        /// A text item that has the key focus itself shows the focused look.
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
                if (focusOutAni != null)
                {
                    focusOutAni.Finished -= OnFocusOutAniFinished;
                }
                foreach (AnimationPlayer player in new AnimationPlayer[] { focusInAni, focusOutAni, dimInAni, dimOutAni, selectedInAni, selectedOutAni })
                {
                    player?.Dispose();
                }
                focusInAni = focusOutAni = dimInAni = dimOutAni = selectedInAni = selectedOutAni = null;

                if (rootView != null)
                {
                    Remove(rootView);
                    rootView.Dispose();
                    rootView = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            textItemAttrs = new Attributes();

            rootView = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "RootView",
            };
            Add(rootView);

            // The background is centred on the item; a style border makes it larger than the item
            // (see UpdateBGImage).
            backgroundView = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "BackgroundView",
            };
            rootView.Add(backgroundView);

            InitializeInformationRootView();
            InitializeAnimation();

            uiDirection = SystemProperty.Instance.UIDirection;
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
        }

        /// <summary>
        /// Shows the check box of an editable item, with the check box attributes, and its check
        /// following the selection; hides it otherwise.
        /// </summary>
        private void ApplyCheckBox()
        {
            InitializeCheckBox();
            if (checkBox == null)
            {
                return;
            }

            if (!isEditabled)
            {
                checkBox.Hide();
                return;
            }

            TNLog.I("Apply CheckBox");
            checkBox.Show();
            if (textItemAttrs.CheckBoxViewAttrs != null)
            {
                if (textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs != null)
                {
                    checkBox.Update(textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs);
                }
                if (textItemAttrs.CheckBoxViewAttrs.Size != null)
                {
                    checkBox.Size2D = new Size2D((int)textItemAttrs.CheckBoxViewAttrs.Size.Width, (int)textItemAttrs.CheckBoxViewAttrs.Size.Height);
                }
                if (textItemAttrs.CheckBoxViewAttrs.Position != null)
                {
                    checkBox.Position = new Position(textItemAttrs.CheckBoxViewAttrs.Position.X, textItemAttrs.CheckBoxViewAttrs.Position.Y, 0);
                }
            }
            checkBox.CheckState = isSelected;

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutCheckBox();
            }
        }

        /// <summary>
        /// Binds the animations to the parts with the animation attributes: the focus background
        /// fades and grows in and out, the whole item dims, and the selection moves the information
        /// area and the check icon.
        /// </summary>
        private void ApplyAnimation()
        {
            InitializeAnimation();

            AnimationAttributes ani = textItemAttrs.AnimationAttrs;
            if (ani == null)
            {
                return;
            }

            TNLog.I("Apply Animation");

            focusInAni.Clear();
            int focusInOpacityDuration = (int)(ani.FocusedInOpacityDuration ?? 0);
            int focusInScaleDuration = (int)(ani.FocusedInScaleDuration ?? 0);
            focusInAni.AnimateTo(backgroundView, "Opacity", ani.FocusInOpacity ?? 1.0f, 0, focusInOpacityDuration, AnimationCurve.Basic);
            if (ani.FocusInScale.HasValue)
            {
                focusInAni.AnimateTo(backgroundView, "Scale", new Vector3(ani.FocusInScale.Value, ani.FocusInScale.Value, 1.0f), 0, focusInScaleDuration, AnimationCurve.Elastic);
            }

            focusOutAni.Clear();
            int focusOutOpacityDuration = (int)(ani.FocusedOutOpacityDuration ?? 0);
            int focusOutScaleDuration = (int)(ani.FocusedOutScaleDuration ?? 0);
            focusOutAni.AnimateTo(backgroundView, "Opacity", ani.FocusOutOpacity ?? 0.0f, 0, focusOutOpacityDuration, AnimationCurve.Basic);
            if (ani.FocusOutScale.HasValue)
            {
                focusOutAni.AnimateTo(backgroundView, "Scale", new Vector3(ani.FocusOutScale.Value, ani.FocusOutScale.Value, 1.0f), 0, focusOutScaleDuration, AnimationCurve.Out);
            }

            int dimDuration = (int)(ani.DimOpacityDuration ?? 0);
            if (ani.DimInOpacity.HasValue)
            {
                dimInAni.Clear();
                dimInAni.AnimateTo(rootView, "Opacity", ani.DimInOpacity.Value, 0, dimDuration, AnimationCurve.Basic);
            }
            if (ani.DimOutOpacity.HasValue)
            {
                dimOutAni.Clear();
                dimOutAni.AnimateTo(rootView, "Opacity", ani.DimOutOpacity.Value, 0, dimDuration, AnimationCurve.Basic);
            }
            // A disabled item starts dimmed, without playing.
            rootView.Opacity = isEnabled ? (ani.DimOutOpacity ?? 1.0f) : (ani.DimInOpacity ?? rootView.Opacity);

            selectedInAni.Clear();
            selectedOutAni.Clear();
            ApplySelectAnimation();
        }

        /// <summary>
        /// Creates the component the item shows (progress bar, switch or slider), which takes the
        /// place of any other, and gives it the size and position of its view attributes.
        /// </summary>
        private void ApplyComponentCommonAttrs()
        {
            View component = null;
            ViewAttributes viewAttrs = null;
            switch (componentTypes)
            {
                case ComponentTypes.ProgressBar:
                    InitializeProgressBar();
                    component = progressBar;
                    viewAttrs = textItemAttrs.ProgressBarViewAttrs;
                    break;
                case ComponentTypes.Switch:
                    InitializeSwitch();
                    component = switchObj;
                    viewAttrs = textItemAttrs.SwitchViewAttrs;
                    break;
                case ComponentTypes.Slider:
                    InitializeSlider();
                    component = slider;
                    viewAttrs = textItemAttrs.SliderViewAttrs;
                    break;
                default:
                    return;
            }

            if (viewAttrs == null)
            {
                return;
            }

            TNLog.I("Apply component common attributes, componentTypes = " + componentTypes);
            component.PositionUsesPivotPoint = true;
            component.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            component.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            if (viewAttrs.Size != null)
            {
                component.Size2D = new Size2D((int)viewAttrs.Size.Width, (int)viewAttrs.Size.Height);
            }
            if (viewAttrs.Position != null)
            {
                component.Position = new Position(viewAttrs.Position.X, viewAttrs.Position.Y, 0);
            }

            if (uiDirection == UIDirection.RTL)
            {
                RelayoutComponent();
            }
        }

        /// <summary>
        /// Gives each existing component its own attributes and the values set on the item.
        /// </summary>
        private void ApplyComponentsSelfAttrs()
        {
            if (progressBar != null)
            {
                if (textItemAttrs.ProgressBarViewAttrs != null && textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
                {
                    progressBar.Update(textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs);
                }
                UpdateProgressBarMinValue();
                UpdateProgressBarMaxValue();
                UpdateProgressBarCurrentValue();
            }

            if (switchObj != null)
            {
                if (textItemAttrs.SwitchViewAttrs != null && textItemAttrs.SwitchViewAttrs.SwitchAttrs != null)
                {
                    switchObj.Update(textItemAttrs.SwitchViewAttrs.SwitchAttrs);
                }
                UpdateSwitchState();
            }

            if (slider != null)
            {
                if (textItemAttrs.SliderViewAttrs != null && textItemAttrs.SliderViewAttrs.SliderAttrs != null)
                {
                    slider.Update(textItemAttrs.SliderViewAttrs.SliderAttrs);
                }
                UpdateSliderMinValue();
                UpdateSliderMaxValue();
                UpdateSliderCurrentValue();
            }
        }
    }
}
