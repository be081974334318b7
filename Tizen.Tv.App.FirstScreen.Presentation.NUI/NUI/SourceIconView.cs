/*
 * Builds a source tile on top of AcceleratorIconView. Its BindData reads a SourceExtension from
 * the element's JSON to choose small or normal icon sizes and to show up to two badges, a check
 * mark and a power-off icon. The badges sit in the inherited remindLayer, which the constructor
 * moves up together with the background. Static helpers derive the focused, selected and menu
 * widths from UnfocusedSize and the scale ratios.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Source tile.
    /// </summary>
    internal class SourceIconView : AcceleratorIconView
    {
        /// <summary>
        /// SourceIconView extension
        /// </summary>
        internal class SourceExtension
        {
            /// <summary>
            /// icon_downscale picks the small icon sizes, current_source shows the check badge, and
            /// only a power_state of 2 shows the power-off badge.
            /// </summary>
            public bool icon_downscale { get; set; }
            public bool current_source { get; set; }
            public int power_state { get; set; }
            public string check_icon { get; set; }
            public string power_off_icon { get; set; }
        }

        /// <summary>
        /// Focused size is the unfocused size times 1.37; for example, a width of 228 becomes
        /// (int)312.36 = 312.
        /// </summary>
        protected static readonly float FocusScaleRatio = 1.37f;
        private static readonly Size2D UnfocusedSize = new Size2D(228, UnfocusedHeight);
        /// <summary>
        /// Shifts the background and the remind layer 37 px up from their default position.
        /// </summary>
        protected static readonly Position IconPosition = new Position(0, -37f, 0f);
        private static Size2D SmallIconUnfocusedSize = new Size2D(58, 58);
        private static Size2D SmallIconFocusedSize = new Size2D(55, 55);

        private static readonly Position TitleSinglelinePosition = new Position(0f, 66f, 0f);
        /// <summary>
        /// The two badge slots are at (35, -39) from the remind layer's center and 23 px to the
        /// right of that, at (58, -39).
        /// </summary>
        private static readonly Position firstIconPosition = new Position(35, -39f, 0);
        private static readonly Position secondIconPosition = firstIconPosition + new Position(23, 0f, 0f);

        // UI property
        private FSEdenImageView checkImage;
        private FSEdenImageView powerOffImage;

        /// <summary>
        /// SourceIconView event
        /// </summary>
        public SourceIconView() : base()
        {
            unfocusedBg.Position = IconPosition;
            remindLayer.Position = IconPosition;
            // Both text views get a ScaleRatio of 1/1.37 ≈ 0.73 on x and y, the inverse of the
            // focus scale.
            title.ScaleRatio = new Vector3(1f / FocusScaleRatio, 1f / FocusScaleRatio, 1f);
            subtitle.ScaleRatio = new Vector3(1f / FocusScaleRatio, 1f / FocusScaleRatio, 1f);

            checkImage = new FSEdenImageView();
            checkImage.PositionUsesPivotPoint = true;
            checkImage.PivotPoint = PivotPoint.Center;
            checkImage.ParentOrigin = ParentOrigin.Center;
            checkImage.Position = firstIconPosition;
            // The badges are children of remindLayer, so they move with it and with IconPosition.
            remindLayer.Add(checkImage);
            checkImage.RaiseToTop();

            powerOffImage = new FSEdenImageView();
            powerOffImage.PositionUsesPivotPoint = true;
            powerOffImage.PivotPoint = PivotPoint.Center;
            powerOffImage.ParentOrigin = ParentOrigin.Center;
            powerOffImage.Position = secondIconPosition;
            remindLayer.Add(powerOffImage);
            powerOffImage.RaiseToTop();
        }

        /// <summary>
        /// BindData event
        /// </summary>
        /// <param name="data"></param>
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            Logger.Assert(data?.Tile != null);

            var extension = ((JToken)data.CurrentElement.UiExtension)?.ToObject<SourceExtension>();

            // The two icon ids compared here always keep the normal size even when downscaling is
            // requested. Every call sets a size, so no size from an earlier bind remains.
            if (extension?.icon_downscale == true && data.CurrentElement.UnfocusedIcon != GUIDef.R_ICON_CONVERGENCE_L_ACCESSORY && data.CurrentElement.UnfocusedIcon != GUIDef.R_ICON_DEVICE_L_RVU)
            {
                unfocusedIcon.Size2D = SmallIconUnfocusedSize;
            }
            else
            {
                unfocusedIcon.Size2D = IconUnfocusedSize;
            }

            if (extension?.icon_downscale == true && data.CurrentElement.FocusedIcon != GUIDef.R_ICON_CONVERGENCE_L_ACCESSORY && data.CurrentElement.FocusedIcon != GUIDef.R_ICON_DEVICE_L_RVU)
            {
                focusedIcon.Size2D = SmallIconFocusedSize;
            }
            else
            {
                focusedIcon.Size2D = IconFocusedSize;
            }

            // The current source takes the first slot for the check mark and pushes the power-off
            // badge to the second slot. Otherwise the power-off badge moves into the first slot.
            if (extension?.current_source == true)
            {
                checkImage.SetImage(extension?.check_icon, data.Tile);
                checkImage.Show();
                powerOffImage.Position = secondIconPosition;
            }
            else
            {
                checkImage.Hide();
                powerOffImage.Position = firstIconPosition;
            }

            // A null extension gives a null power_state, which does not equal 2, so the badge is
            // hidden.
            if (extension?.power_state == 2)
            {
                powerOffImage.SetImage(extension?.power_off_icon, data.Tile);
                powerOffImage.Show();
            }
            else
            {
                powerOffImage.Hide();
            }
        }

        /// <summary>
        /// UpdateTitlePosition
        /// </summary>
        /// <param name="noSubtitle"></param>
        protected override void UpdateTitlePosition(bool noSubtitle)
        {
            // Only the no-subtitle case moves the title; otherwise its position is left as it was,
            // and the base version is not called.
            if (noSubtitle)
            {
                title.Position = TitleSinglelinePosition;
            }
        }

        /// <summary>
        /// DisposeItem
        /// </summary>
        public override void DisposeItem()
        {
            // Frees the two badges before the base class disposes the shared views.
            TileView.DisposeAndErase<FSEdenImageView>(ref checkImage);
            TileView.DisposeAndErase<FSEdenImageView>(ref powerOffImage);
            base.DisposeItem();
        }

        /// <summary>
        /// Get the width of the focused and unfocused items.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth()
        {
            // With a focused width of 312, this returns (280, 312), since 312 × 0.9 = 280.8
            // truncates to 280. The temporary Size2D is disposed after its width is read.
            var focusedSize = GetFocusedSize();
            var itemWidth = focusedSize.Width;
            focusedSize.Dispose();
            focusedSize = null;
            return new Tuple<int, int>((int)(itemWidth * 0.90f), itemWidth);
        }

        /// <summary>
        /// Get the unfocused item's size of SourceIconView.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            // Returns the same static instance on every call, while the focused and selected
            // getters build a new Size2D each time.
            return UnfocusedSize;
        }

        /// <summary>
        /// Get the focused item's size of SourceIconView.
        /// </summary>
        public static Size2D GetFocusedSize()
        {
            return new Size2D((int)(UnfocusedSize.Width * FocusScaleRatio), (int)(UnfocusedSize.Height * FocusScaleRatio));
        }

        /// <summary>
        /// Get the selected item's size of SourceIconView.
        /// </summary>
        public static Size2D GetSelectedSize()
        {
            return new Size2D((int)(UnfocusedSize.Width * SelectedScaleRatio), (int)(UnfocusedSize.Height * SelectedScaleRatio));
        }

        /// <summary>
        /// Get remind view
        /// </summary>
        internal override View GetRemindView()
        {
            return base.GetRemindView();
        }
    }
}
