/*
 * Abstract base for a menu row that swaps between an unfocused and a focused background image,
 * with a text label on top, and animates the swap. The constructor builds the three children and
 * wires FocusGained to GetFocus along with the key handler. SetSize must then supply the unfocused
 * and focused widths, which also fix the start scales that GetFocus and LoseFocus animate from. Up
 * and Down follow the UpItem and DownItem links, and Return raises ItemClicked, while ShowItem,
 * HideItem and StopAnimation are hooks that subclasses extend using the shared animations.
 */
using static Tizen.TV.NUI.PhysicsAnimation;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal abstract class MenuItemView : Tizen.TV.NUI.Control
    {
        public static int NormalHeight { get; } = 74;
        public static int FocusedHeight { get; } = 128;
        protected static readonly Vector3 SCALE_RATE_INITIAL = new Vector3(0.9f, 0.9f, 1.0f);
        protected static readonly Vector3 SCALE_RATE_RESET = new Vector3(0.0f, 0.0f, 1.0f);
        protected static readonly Vector3 SCALE_RATE_NORMAL = new Vector3(1.0f, 1.0f, 1.0f);
        protected static readonly float SCALE_RATE_SIMULATE_WITH = 1.0162601f;
        /// <summary>
        /// Height ratio between the two backgrounds, used so each one starts its focus animation at
        /// the other's apparent height.
        /// </summary>
        protected static readonly float SCALE_RATE_SIMULATE_HEIGHT = 1.2f;
        /// <summary>
        /// Each background is drawn wider than its row width by one of these factors (see SetSize).
        /// </summary>
        private static readonly float SCALE_RATE_WIDTH_FOCUSED = 1.176f;
        private static readonly float SCALE_RATE_WIDTH_UNFOCUSED = 1.0162601f;

        /// <summary>
        /// Start scales computed by SetSize, so each background begins its focus animation at the
        /// other background's size. They stay null until SetSize runs.
        /// </summary>
        private Vector3 scaleRateForUnfocused;
        private Vector3 scaleRateForFocused;
        /// <summary>
        /// Scale that turns the normal-size label into the focused size: the focused font size over
        /// the normal one, on x and y.
        /// </summary>
        protected static readonly Vector3 SCALE_RATE_TEXT = new Vector3(TEXT_SIZE_FOCUSED / TEXT_SIZE_NORMAL, TEXT_SIZE_FOCUSED / TEXT_SIZE_NORMAL, 1.0f);

        private static float TEXT_SIZE_NORMAL { get => GUIDef.FONT_SIZE_30; }
        private static float TEXT_SIZE_FOCUSED { get => GUIDef.FONT_SIZE_34; }
        /// <summary>
        /// Horizontal padding on each side of the text, subtracted twice in SetSize.
        /// </summary>
        private static readonly int TEXT_MARGIN_NORMAL = 10;
        private static readonly int TEXT_MARGIN_FOCUSED = 30;
        private int textWidthNormal;
        private int textWidthFocused;

        protected EdenImageView unfocusedBG;
        protected EdenImageView focusedBG;

        protected FSPhysicsAnimation scaleAni;
        protected FSPhysicsAnimation opacityAni;
        protected FSPhysicsAnimation textAni;

        protected ToggleTextLabel text;

        private MenuItemData menuItemData;

        public string Title { get; private set; }
        public bool Enable { get; private set; }
        public int Index { get; private set; }

        internal View DownItem { get; set; }
        internal View UpItem { get; set; }
        public event MenuItemData.DelegateMenuNoParam Selected;
        public event Action<MenuItemData> ItemClicked;

        public MenuItemView(MenuItemData itemData, int index)
        {
            this.Selected = null;
            this.ItemClicked = null;

            Focusable = true;
            menuItemData = itemData;
            Index = index;

            // space forBackground
            this.ParentOrigin = ParentOrigin.TopCenter;
            this.PositionUsesPivotPoint = true;
            this.PivotPoint = PivotPoint.Center;

            // The row sizes itself to fit its children, so its extent follows the background and
            // label sizes.
            this.WidthResizePolicy = ResizePolicyType.FitToChildren;
            this.HeightResizePolicy = ResizePolicyType.FitToChildren;

            // Normal focus Image
            unfocusedBG = new EdenImageView(GUIDef.IMG_EDEN_BTN_OPTION_N);
            unfocusedBG.ParentOrigin = ParentOrigin.Center;
            unfocusedBG.PositionUsesPivotPoint = true;
            unfocusedBG.PivotPoint = PivotPoint.Center;
            unfocusedBG.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            Add(unfocusedBG);

            // Invisible Item - Focused Image
            focusedBG = new EdenImageView(GUIDef.IMG_EDEN_BTN_OPTION_F);
            focusedBG.ParentOrigin = ParentOrigin.Center;
            focusedBG.PositionUsesPivotPoint = true;
            focusedBG.PivotPoint = PivotPoint.Center;
            focusedBG.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            Add(focusedBG);

            // A null itemData gives an empty title and an enabled row.
            this.Title = itemData?.Title ?? string.Empty;
            this.Enable = (itemData != null) ? itemData.Enable : true;

            // Only enabled rows register their title as voice text.
            this.VoiceTexts = (Enable) ? new string[] { Title } : null;

            text = new ToggleTextLabel(Title);
            text.ParentOrigin = ParentOrigin.Center;
            text.PositionUsesPivotPoint = true;
            text.PivotPoint = PivotPoint.Center;
            text.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            text.WidthResizePolicy = ResizePolicyType.FitToChildren;
            if (Enable)
            {
                text.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 1.0f);
            }
            else
            {
                // Disabled rows use the same colour at 40% alpha.
                text.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.4f);
            }
            text.FontFamily = "QuavilorOneUI_600";
            text.UnfocusedPixelSize = TEXT_SIZE_NORMAL;
            text.FocusedPixelSize = TEXT_SIZE_FOCUSED;
            text.VerticalAlignment = VerticalAlignment.Center;
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.AutoAlignmentHorizontalForFocuslabel = true;
            text.ScaleRatio = SCALE_RATE_NORMAL / SCALE_RATE_TEXT;
            Add(text);

            scaleAni = new FSPhysicsAnimation();
            opacityAni = new FSPhysicsAnimation();
            // Only the opacity animation gets a default alpha function, because scale and text
            // steps always pass one explicitly.
            opacityAni.DefaultAlphaFunction = BuiltinFunctions.EaseInOutSine;
            textAni = new FSPhysicsAnimation();

            FocusGained += GetFocus;
            KeyEvent += OnKeyEvent;
        }

        private bool OnKeyEvent(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs keyEventArgs)
        {
            // Releases and null arguments are ignored. Every branch returns false, so the key is
            // never reported as consumed.
            if (keyEventArgs?.Key.State != Key.StateType.Down) return false;

            FSLogger.Debug("On " + source.GetType().Name + " key pressed, key name is " + keyEventArgs.Key.KeyPressedName);

            switch (keyEventArgs.Key.KeyPressedName)
            {
                case ("Return"):
                    // Return reports this row's data through ItemClicked.
                    ItemClicked?.Invoke(menuItemData);
                    return false;
                // Arrow key moving will work differently with cursor status.
                // If cursor is on the GUI, we don't need to focus it on OnKeyEvent because GUI will handle it.
                // OnKeyEvent is a just helper when cursor is not on the GUI.
                case ("Down"):
                    if (DownItem != null)
                    {
                        // if item turns into internal menuItemView just lost focus as on the Scope.
                        if(DownItem is MenuItemView)
                            LoseFocus();
                        // When the neighbour is not a row, such as the menu set as the first row's
                        // UpItem, LoseFocus is skipped and only the focus moves.
                        DownItem.FocusToSelf();
                    }
                    return false;
                case ("Up"):
                    if (UpItem != null)
                    {
                        // if item turns into internal menuItemView just lost focus as on the Scope.
                        if (UpItem is MenuItemView)
                            LoseFocus();
                        UpItem.FocusToSelf();
                    }
                    return false;
                default:
                    return false;
            }
        }

        public void SetSize(System.Tuple<int, int> width)
        {
            // For widths (300, 400) the text widths become 280 and 340, the unfocused background
            // becomes about 304.9 wide and the focused background 470.4.
            textWidthNormal = width.Item1 - TEXT_MARGIN_NORMAL * 2;
            textWidthFocused = width.Item2 - TEXT_MARGIN_FOCUSED * 2;

            text.UnfocusSizeWidth = textWidthNormal;
            text.FocusSizeWidth = textWidthFocused;

            unfocusedBG.SizeWidth = width.Item1 * SCALE_RATE_WIDTH_UNFOCUSED;
            focusedBG.SizeWidth = width.Item2 * SCALE_RATE_WIDTH_FOCUSED;

            // With (300, 400) the focused background starts at x 0.75 and y about 0.833 and grows
            // to 1, while the unfocused one starts at x about 1.333 and y 1.2 and shrinks to 1.
            // Each background therefore appears to morph from the other's size.
            scaleRateForFocused = new Vector3((float)width.Item1 / (float)width.Item2, 1.0f / SCALE_RATE_SIMULATE_HEIGHT, 1.0f);
            scaleRateForUnfocused = new Vector3((float)width.Item2 / (float)width.Item1, SCALE_RATE_SIMULATE_HEIGHT, 1.0f);
        }

        /// <summary>
        /// Runs on FocusGained. It shows the focused background, snaps it to the unfocused-size
        /// start scale and bounces it and the text to full focused scale over 500.
        /// </summary>
        public virtual void GetFocus(object sender, EventArgs e)
        {
            FSLogger.Debug("MenuItemView.GetFocus " + Title);

            // Play tts of focused item on launcher only.
            PlayFocusTts();

            // Bring on the top of child's order.
            RaiseToTop();

            // Check visibility
            CheckFocusState(isFocused: true);

            // Clearing first drops any running steps, so a new focus does not stack on a previous
            // animation.
            scaleAni.Clear();
            textAni.Clear();

            focusedBG.Scale = (scaleRateForFocused);
            scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, 0, 500, BuiltinFunctions.Bounce);

            textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, 0, 500, BuiltinFunctions.Bounce);

            scaleAni.Play();
            textAni.Play();
        }

        /// <summary>
        /// OnKeyEvent calls this before focus jumps to a neighbouring row. It reverses GetFocus
        /// with a 367 ease back to normal scale for the unfocused background and the text.
        /// </summary>
        public virtual void LoseFocus()
        {
            FSLogger.Debug("MenuItemView.LoseFocus");

            // Check visibility
            CheckFocusState(isFocused: false);

            scaleAni.Clear();
            textAni.Clear();

            unfocusedBG.Scale = (scaleRateForUnfocused);
            scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_NORMAL, 0, 367, BuiltinFunctions.EaseInOutSine);

            textAni.AnimateTo(text, "Scale", SCALE_RATE_NORMAL, 0, 367, BuiltinFunctions.EaseInOutSine);

            scaleAni.Play();
            textAni.Play();
        }

        /// <summary>
        /// Play TTS on the launcher.
        /// </summary>
        protected void PlayFocusTts()
        {
            // The title is spoken only while the TTS wrapper reports it enabled.
            if (TtsWrapper.GetInstance().FlagEnable())
            {
                TtsWrapper.GetInstance().Play(Title, TtsWrapper.ContentPosition.Total);
            }
        }

        /// <summary>
        /// The base version only picks the background and label state for whether this row holds
        /// focus, and subclasses add the animation.
        /// </summary>
        public virtual void ShowItem(int focus)
        {
            CheckFocusState(isFocused: (focus == Index));
        }

        public virtual void HideItem(int focus)
        {
        }

        /// <summary>
        /// Clears all three animations without resetting the current scale or opacity.
        /// </summary>
        public virtual void StopAnimation()
        {
            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
        }

        public void OnClick()
        {
            // Raises Selected, and nothing runs when it has no subscribers.
            this.Selected?.Invoke();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Animations, images and label are disposed only on explicit disposal, but FocusGained
            // is unhooked for every dispose type.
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

                EraseUtil.DisposeAndErase<EdenImageView>(ref unfocusedBG);
                EraseUtil.DisposeAndErase<EdenImageView>(ref focusedBG);
                EraseUtil.DisposeAndErase<ToggleTextLabel>(ref text);
            }

            FocusGained -= GetFocus;
            base.Dispose(type);
        }

        protected void CheckFocusState(bool isFocused)
        {
            // Show or Hide background image.
            if (isFocused)
            {
                // Exactly one background is shown at a time, and the label switches to the
                // matching focus state.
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
}
