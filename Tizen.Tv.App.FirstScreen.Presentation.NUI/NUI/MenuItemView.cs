/*
 * Builds one row of a menu as a focusable control that stacks an unfocused background, a focused
 * background and a toggle text label, and switches between them as focus moves. The constructor
 * fills the row from a MenuItemData. SetSize then fixes the widths and the start scales used by
 * the focus animations, so it has to run before the row gains or loses focus. Focus gain and the
 * Up/Down keys drive GetFocus and LoseFocus, which show one background at a time and animate it
 * back to full scale, while Return reports the row's data through ItemClicked.
 * AcceleratorMenuItemView adds staggered entry animations and shrinking exit animations, both
 * driven by the menu's focus index.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using static Tizen.TV.NUI.PhysicsAnimation;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// \ingroup FirstScreen
    /// \class MenuItemView
    /// \brief this class is the item view of the menu
    internal abstract class MenuItemView : Control
    {
        /// <summary>
        /// Animates the scale of whichever background is visible; it is cleared and reused on each
        /// focus change.
        /// </summary>
        protected FSPhysicsAnimation scaleAni;

        /// <summary>
        /// Fades the whole row; only AcceleratorMenuItemView's show and hide animate it, and the
        /// base class only clears it.
        /// </summary>
        protected FSPhysicsAnimation opacityAni;

        /// <summary>
        /// Animates the text label's scale alongside the background.
        /// </summary>
        protected FSPhysicsAnimation textAni;

        /// <summary>
        /// Start scale of the unfocused background when focus leaves: focused width over normal
        /// width, and 1.2 in height. It is assigned only in SetSize.
        /// </summary>
        private Vector3 scaleRateForUnfocused;

        /// <summary>
        /// Start scale of the focused background when focus arrives: normal width over focused
        /// width, and 1/1.2 in height. It is assigned only in SetSize.
        /// </summary>
        private Vector3 scaleRateForFocused;

        // size [740, 74]
        public static int NormalHeight { get; } = 74;

        // size [1359, 128]
        public static int FocusedHeight { get; } = 128;

        /// <summary>
        /// Start scale of backgrounds and text in AcceleratorMenuItemView.ShowItem, so rows grow
        /// from 90% to full size.
        /// </summary>
        protected static readonly Vector3 SCALE_RATE_INITIAL = new Vector3(0.9f, 0.9f, 1.0f);

        /// <summary>
        /// Target of the hide animation: shrinks X and Y to zero and leaves Z at 1.
        /// </summary>
        protected static readonly Vector3 SCALE_RATE_RESET = new Vector3(0.0f, 0.0f, 1.0f);

        /// <summary>
        /// Full scale, the end point for backgrounds and for unfocused text in every focus and show
        /// animation.
        /// </summary>
        protected static readonly Vector3 SCALE_RATE_NORMAL = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// 740 * 1.0162601 = 752
        /// 1359 * (1 / 1.2) = 1132.5
        /// 752 / 1132.5 = 0.6640227
        /// </summary>
        protected static readonly float SCALE_RATE_SIMULATE_WITH = 1.0162601f;

        /// <summary>
        /// Height ratio between the two background states; SetSize uses it as 1.2 and as 1/1.2 in
        /// the focus start scales.
        /// </summary>
        protected static readonly float SCALE_RATE_SIMULATE_HEIGHT = 1.2f;

        /// <summary>
        /// Widens the focused background beyond the focused width given to SetSize; 1359 gives a
        /// background about 1598 wide.
        /// </summary>
        private static readonly float SCALE_RATE_WIDTH_FOCUSED = 1.176f;

        /// <summary>
        /// Static initializers run in declaration order, so this line has to stay below
        /// SCALE_RATE_SIMULATE_WITH to read its value.
        /// </summary>
        private static readonly float SCALE_RATE_WIDTH_UNFOCUSED = SCALE_RATE_SIMULATE_WITH;

        /// <summary>
        /// Ratio of focused to normal text pixel size, which focused text is scaled to.
        /// TEXT_SIZE_NORMAL and TEXT_SIZE_FOCUSED are computed properties, so their values are
        /// available here even though they are declared further down.
        /// </summary>
        protected static readonly Vector3 SCALE_RATE_TEXT = new Vector3(TEXT_SIZE_FOCUSED / TEXT_SIZE_NORMAL, TEXT_SIZE_FOCUSED / TEXT_SIZE_NORMAL, 1.0f);

        protected EdenImageView unfocusedBG;

        protected EdenImageView focusedBG;

        /// <summary>
        /// Gap on each side of the unfocused text; SetSize subtracts it twice, so a width of 740
        /// leaves 720 for text.
        /// </summary>
        private static readonly int TEXT_MARGIN_NORMAL = 10;

        /// <summary>
        /// Gap on each side of the focused text; a width of 1359 leaves 1299.
        /// </summary>
        private static readonly int TEXT_MARGIN_FOCUSED = 30;

        private static float TEXT_SIZE_NORMAL => GUIDef.FONT_SIZE_30;

        private static float TEXT_SIZE_FOCUSED => GUIDef.FONT_SIZE_34;

        private int textWidthNormal = 0;

        private int textWidthFocused = 0;

        /// <summary>
        /// 菜单文字
        /// </summary>
        public string Title { get; private set; } = string.Empty;

        /// <summary>
        /// 项目是否可用
        /// </summary>
        public bool Enable { get; private set; }

        /// <summary>
        /// 在列表中的ID
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Target of the Down key, which may be any View; when it is null, Down leaves focus where
        /// it is.
        /// </summary>
        internal View DownItem { get; set; }

        /// <summary>
        /// Target of the Up key; when it is null, Up leaves focus where it is.
        /// </summary>
        internal View UpItem { get; set; }

        protected ToggleTextLabel text;

        /// <summary>
        /// Data handed out through ItemClicked when Return is pressed.
        /// </summary>
        private MenuItemData menuItemData;

        /// <summary>
        /// 立即移除菜单的事件
        /// </summary>
        public event MenuItemData.DelegateMenuNoParam Selected;

        /// <summary>
        /// 点击事件
        /// </summary>
        public event Action<MenuItemData> ItemClicked;

        /// <summary>
        /// A null itemData yields an empty title and an enabled row. The focus and key handlers are
        /// attached last, after all children exist.
        /// </summary>
        public MenuItemView(MenuItemData itemData, int index) : base()
        {
            Selected = null;
            ItemClicked = null;
            Focusable = true;

            menuItemData = itemData;
            Index = index;

            ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter;
            PositionUsesPivotPoint = true;
            PivotPoint = Tizen.NUI.PivotPoint.Center;
            WidthResizePolicy = Tizen.NUI.ResizePolicyType.FitToChildren;
            HeightResizePolicy = Tizen.NUI.ResizePolicyType.FitToChildren;

            unfocusedBG = new EdenImageView(GUIDef.IMG_EDEN_BTN_OPTION_N);
            unfocusedBG.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            unfocusedBG.PositionUsesPivotPoint = true;
            unfocusedBG.PivotPoint = Tizen.NUI.PivotPoint.Center;
            unfocusedBG.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            Add(unfocusedBG);

            focusedBG = new EdenImageView(GUIDef.IMG_EDEN_BTN_OPTION_F);
            focusedBG.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            focusedBG.PositionUsesPivotPoint = true;
            focusedBG.PivotPoint = Tizen.NUI.PivotPoint.Center;
            focusedBG.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            Add(focusedBG);

            Title = itemData?.Title ?? string.Empty;
            Enable = itemData?.Enable ?? true;
            // Disabled rows get no voice text.
            VoiceTexts = Enable ? new string[] { Title } : null;

            text = new ToggleTextLabel(Title);
            text.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            text.PositionUsesPivotPoint = true;
            text.PivotPoint = Tizen.NUI.PivotPoint.Center;
            text.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            text.WidthResizePolicy = ResizePolicyType.FitToChildren;
            // Disabled rows use the same color at 40% alpha.
            if (Enable)
            {
                text.TextColor = Utility.Hex2Color(0x262626, 1.0f);
            }
            else
            {
                text.TextColor = Utility.Hex2Color(0x262626, 0.4f);
            }
            text.FontFamily = "QuavilorOneUI_600";
            text.UnfocusedPixelSize = TEXT_SIZE_NORMAL;
            text.FocusedPixelSize = TEXT_SIZE_FOCUSED;
            text.VerticalAlignment = VerticalAlignment.Center;
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.AutoAlignmentHorizontalForFocuslabel = true;
            // adjust two text's size difference.
            text.ScaleRatio = SCALE_RATE_NORMAL / SCALE_RATE_TEXT;
            Add(text);

            // Only the opacity animation gets a default alpha function; the scale animations pass
            // theirs on each AnimateTo call.
            scaleAni = new FSPhysicsAnimation();
            opacityAni = new FSPhysicsAnimation();
            opacityAni.DefaultAlphaFunction = BuiltinFunctions.CriticallyDampedEaseOut;
            textAni = new FSPhysicsAnimation();

            // Only focus gain has a handler; LoseFocus is called directly from the Up/Down
            // branches below.
            FocusGained += GetFocus;
            KeyEvent += OnKeyEvent;
        }

        /// <summary>
        /// Handles only key-down events and returns false for every key, so the event always
        /// continues on. Return fires ItemClicked, and Up or Down moves focus to UpItem or
        /// DownItem.
        /// </summary>
        private bool OnKeyEvent(object source, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null || keyEventArgs.Key.State != Key.StateType.Down)
            {
                return false;
            }

            Logger.Debug($"On {source.GetType().Name} key pressed, key name is {keyEventArgs.Key.KeyPressedName}");
            if (keyEventArgs.Key.KeyPressedName == "Return")
            {
                // MenuView.OnItemClick matches this signature and runs the data's Selected
                // handler.
                ItemClicked?.Invoke(menuItemData);
                return false;       // lead to OnClick
            }
            else if (keyEventArgs.Key.KeyPressedName == "Down")
            {
                if (DownItem != null)
                {
                    // if DownItem is a MenuItemView, SetFocus to it will call OnFocusLost
                    // which conflict with ResetInputFocus procedure
                    // so I must call LoseFocus manually
                    if (DownItem is MenuItemView)
                    {
                        LoseFocus();
                    }
                    DownItem.FocusToSelf();
                }
                return false;
            }
            else if (keyEventArgs.Key.KeyPressedName == "Up")
            {
                if (UpItem != null)
                {
                    // if UpItem is a MenuItemView, SetFocus to it will call OnFocusLost
                    // which conflict with ResetInputFocus procedure
                    // so I must call LoseFocus manually
                    if (UpItem is MenuItemView)
                    {
                        LoseFocus();
                    }
                    UpItem.FocusToSelf();
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Item1 is the normal width and Item2 the focused width. With 740 and 1359, the texts get
        /// 720 and 1299, the unfocused background about 752 and the focused one about 1598. The
        /// focus start scales become about (0.545, 0.833) and (1.836, 1.2).
        /// </summary>
        public void SetSize(Tuple<int, int> width)
        {
            textWidthNormal = width.Item1 - TEXT_MARGIN_NORMAL * 2;
            textWidthFocused = width.Item2 - TEXT_MARGIN_FOCUSED * 2;

            text.UnfocusSizeWidth = textWidthNormal;
            text.FocusSizeWidth = textWidthFocused;

            unfocusedBG.SizeWidth = width.Item1 * SCALE_RATE_WIDTH_UNFOCUSED;

            focusedBG.SizeWidth = width.Item2 * SCALE_RATE_WIDTH_FOCUSED;

            scaleRateForFocused = new Vector3((float)width.Item1 / width.Item2, 1.0f / SCALE_RATE_SIMULATE_HEIGHT, 1.0f);
            scaleRateForUnfocused = new Vector3((float)width.Item2 / width.Item1, SCALE_RATE_SIMULATE_HEIGHT, 1.0f);
        }

        /// <summary>
        /// Reads the title aloud, raises the row above its siblings and swaps backgrounds. It then
        /// grows the focused background from its start scale to full size, and the text to its
        /// focused scale, over 500 ms; clearing first drops any animation left from the last focus
        /// change.
        /// </summary>
        public virtual void GetFocus(object sender, EventArgs e)
        {
            Logger.Debug("MenuItemView.GetFocus " + Title);
            PlayFocusTts();
            RaiseToTop();
            CheckFocusState(true);

            scaleAni.Clear();
            textAni.Clear();

            focusedBG.Scale = scaleRateForFocused;
            scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, startTime: 0, endTime: 500, BuiltinFunctions.OvershootIn);
            textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, startTime: 0, endTime: 500, BuiltinFunctions.OvershootIn);

            scaleAni.Play();
            textAni.Play();
        }

        /// <summary>
        /// Mirror of GetFocus: swaps to the unfocused background, starts it at
        /// scaleRateForUnfocused, and settles it and the text to full scale over 367 ms.
        /// </summary>
        public virtual void LoseFocus()
        {
            Logger.Debug("MenuItemView.LoseFocus");
            CheckFocusState(false);

            scaleAni.Clear();
            textAni.Clear();

            unfocusedBG.Scale = scaleRateForUnfocused;
            scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_NORMAL, startTime: 0, endTime: 367, BuiltinFunctions.CriticallyDampedEaseOut);
            textAni.AnimateTo(text, "Scale", SCALE_RATE_NORMAL, startTime: 0, endTime: 367, BuiltinFunctions.CriticallyDampedEaseOut);

            scaleAni.Play();
            textAni.Play();
        }

        /// <summary>
        /// Speaks the title only when TTS is enabled.
        /// </summary>
        protected void PlayFocusTts()
        {
            if (TtsWrapper.GetInstance().FlagEnable())
            {
                TtsWrapper.GetInstance().Play(Title, TtsWrapper.ContentPosition.Total);
            }
        }

        /// <summary>
        /// The base class only picks the background that matches whether this row is the focused
        /// one; AcceleratorMenuItemView adds the animation.
        /// </summary>
        public virtual void ShowItem(int focus)
        {
            CheckFocusState(focus == Index);
        }

        /// <summary>
        /// Does nothing in the base class; AcceleratorMenuItemView animates the exit.
        /// </summary>
        public virtual void HideItem(int focus)
        {
        }

        /// <summary>
        /// Clears all three animations so that a following show or hide starts from a clean state.
        /// </summary>
        public virtual void StopAnimation()
        {
            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
        }

        public void OnClick()
        {
            Selected?.Invoke();
        }

        /// <summary>
        /// On explicit disposal it frees the three animations and the three child views; the
        /// FocusGained handler is removed for either dispose type before the base runs.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (type == DisposeTypes.Explicit)
            {
                if (opacityAni != null)
                {
                    EraseUtil.DisposeAndEraseAni(ref opacityAni);
                }
                if (scaleAni != null)
                {
                    EraseUtil.DisposeAndEraseAni(ref scaleAni);
                }
                if (textAni != null)
                {
                    EraseUtil.DisposeAndEraseAni(ref textAni);
                }
                EraseUtil.DisposeAndErase(ref unfocusedBG);
                EraseUtil.DisposeAndErase(ref focusedBG);
                EraseUtil.DisposeAndErase(ref text);
            }
            FocusGained -= GetFocus;
            base.Dispose(type);
        }

        // hide one background at a time
        protected void CheckFocusState(bool isFocused)
        {
            // The text label's focus state is switched together with the backgrounds.
            if (isFocused)
            {
                unfocusedBG.Hide();
                focusedBG.Show();
                text.OnFocused();
            }
            else
            {
                unfocusedBG.Show();
                focusedBG.Hide();
                text.OnUnfocused();
            }
        }
    }

    /// <summary>
    /// Menu row with entry and exit animations; it starts fully transparent and becomes visible
    /// only through ShowItem.
    /// </summary>
    internal class AcceleratorMenuItemView : MenuItemView
    {
        /// <summary>
        /// Delay in ms for each step of distance from the focused row during the entry animation.
        /// </summary>
        protected static readonly int ANIMATION_GAP = 83;

        public AcceleratorMenuItemView(MenuItemData itemData, int index) : base(itemData, index)
        {
            Opacity = 0.0f;
        }

        /// <summary>
        /// The focused row starts auto-scrolling its text, grows its background and text from 90%
        /// over 1400 ms, and fades in within 100 ms. Other rows run the same growth with a 400 ms
        /// fade, offset by (focus - Index) * 83 ms; for focus 3 and Index 1 that is 166 ms, so
        /// growth ends at 1566 ms and the fade at 566 ms.
        /// </summary>
        public override void ShowItem(int focus)
        {
            base.ShowItem(focus);
            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
            if (focus == Index)
            {
                text.StartAutoScroll();
                focusedBG.Scale = SCALE_RATE_INITIAL;
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, startTime: 0, endTime: 1400, BuiltinFunctions.CriticallyDampedEaseIn);
                // Vector3 multiplication works per component, so the focused text starts at 90% of
                // its focused scale.
                text.Scale = SCALE_RATE_INITIAL * SCALE_RATE_TEXT;
                textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, startTime: 0, endTime: 1400, BuiltinFunctions.CriticallyDampedEaseIn);
                opacityAni.AnimateTo(this, "Opacity", 1.0f, startTime: 0, endTime: 100);
            }
            else
            {
                unfocusedBG.Scale = SCALE_RATE_INITIAL;
                scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_NORMAL, startTime: (focus - Index) * ANIMATION_GAP, endTime: 1400 + (focus - Index) * ANIMATION_GAP, BuiltinFunctions.CriticallyDampedEaseIn);
                text.Scale = SCALE_RATE_INITIAL;
                textAni.AnimateTo(text, "Scale", SCALE_RATE_NORMAL, startTime: (focus - Index) * ANIMATION_GAP, endTime: 1400 + (focus - Index) * ANIMATION_GAP, BuiltinFunctions.CriticallyDampedEaseIn);
                opacityAni.AnimateTo(this, "Opacity", 1.0f, startTime: (focus - Index) * ANIMATION_GAP, endTime: 400 + (focus - Index) * ANIMATION_GAP);
            }
            opacityAni.Play();
            scaleAni.Play();
            textAni.Play();
        }

        /// <summary>
        /// Shrinks the visible background and the text to zero width and height over 1400 ms and
        /// fades the row out in 150 ms, with no stagger between rows. The focused row also stops
        /// scrolling its text.
        /// </summary>
        public override void HideItem(int focus)
        {
            base.HideItem(focus);
            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
            if (focus == Index)
            {
                text.StopAutoScroll();
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_RESET, startTime: 0, endTime: 1400, BuiltinFunctions.CriticallyDampedEaseOut);
            }
            else
            {
                scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_RESET, startTime: 0, endTime: 1400, BuiltinFunctions.CriticallyDampedEaseOut);
            }
            opacityAni.AnimateTo(this, "Opacity", 0.0f, startTime: 0, endTime: 150);
            textAni.AnimateTo(text, "Scale", SCALE_RATE_RESET, startTime: 0, endTime: 1400, BuiltinFunctions.CriticallyDampedEaseOut);
            opacityAni.Play();
            scaleAni.Play();
            textAni.Play();
        }
    }
}
