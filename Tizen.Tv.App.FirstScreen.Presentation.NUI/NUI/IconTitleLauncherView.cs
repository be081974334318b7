/*
 * Lays out an optional icon beside a title and an optional subtitle, all inside a wrapper centered
 * on the base item's remind view. The constructor builds the wrapper and its four children once.
 * BindData decides from the bound element whether there is an icon, sizes the labels to their
 * natural width clipped to the space beside the icon, and positions everything for left-to-right
 * or right-to-left layout. OnFocused and OnUnfocused read the hasIcon flag that BindData sets to
 * swap the two icon views, so BindData must run before focus changes. Label auto-scroll starts on
 * focus or after a move and stops on unfocus.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A button view to present an icon, a title and a subtitle associated with an app
    /// </summary>
    internal class IconTitleLauncherView : ContentItemView
    {
        /// <summary>
        /// Horizontal slot reserved for the icon: icons are centered at half of it (24) and labels
        /// start at its far edge.
        /// </summary>
        private static readonly float IconWidth = 48;
        private static readonly float SingleLineTitleY = 0;
        /// <summary>
        /// With a subtitle shown, the title sits 15 above the wrapper's vertical center and the
        /// subtitle 15 below; a lone title uses SingleLineTitleY and is centered.
        /// </summary>
        private static readonly float MultiLineTitleY = -15;
        private static readonly float SubtitleY = 15;

        /// <summary>
        /// Both icon views share one slot, and at most one is visible; which one depends on focus,
        /// and only when the element has an icon.
        /// </summary>
        private FSEdenImageView focusedIcon;
        private FSEdenImageView unfocusedIcon;

        private FSView iconTitleWrapper;
        private FSTextLabel title;
        private FSTextLabel subTitle;

        // local icon/image should be prepared previously
        private bool hasIcon = false;

        public IconTitleLauncherView(LauncherView launcherView) : base(launcherView)
        {
            // The wrapper takes the unfocused item height now; its width is set in BindData once
            // the label widths are known. The returned Size2D is disposed as soon as its height
            // has been read.
            var unfocusedSize = GetUnfocusedSize();
            iconTitleWrapper = new FSView
            {
                SizeHeight = unfocusedSize.Height,
                ParentOrigin = Position.ParentOriginCenter,
                PivotPoint = Position.PivotPointCenter,
                PositionUsesPivotPoint = true,
            };
            unfocusedSize.Dispose();
            // remindView comes from the base class; raising the wrapper puts it above the base's
            // own children.
            remindView.Add(iconTitleWrapper);
            iconTitleWrapper.RaiseToTop();

            unfocusedIcon = new FSEdenImageView
            {
                PositionX = IconWidth / 2,
                ParentOrigin = Position.ParentOriginCenterLeft,
                PivotPoint = Position.PivotPointCenter,
                PositionUsesPivotPoint = true,
            };
            iconTitleWrapper.Add(unfocusedIcon);
            unfocusedIcon.RaiseToTop();
            // Both icons start hidden, and BindData shows the unfocused one only when an icon path
            // exists.
            unfocusedIcon.Hide();

            // Occupies the same slot as unfocusedIcon but is drawn scaled down by the fixed
            // factors below.
            focusedIcon = new FSEdenImageView
            {
                PositionX = IconWidth / 2,
                ParentOrigin = Position.ParentOriginCenterLeft,
                PivotPoint = Position.PivotPointCenter,
                PositionUsesPivotPoint = true,
                Scale = new Vector3(0.68163264f, 0.67142856f, 1)
            };
            iconTitleWrapper.Add(focusedIcon);
            focusedIcon.RaiseToTop();
            focusedIcon.Hide();

            // Labels are anchored at their left-center point at x = IconWidth; BindData overrides
            // their x position and alignment on every binding.
            title = new FSTextLabel
            {
                PositionX = IconWidth,
                PositionY = MultiLineTitleY,
                ParentOrigin = Position.ParentOriginCenterLeft,
                PivotPoint = Position.PivotPointCenterLeft,
                PositionUsesPivotPoint = true,
                TextColor = Color.White,
                FontFamily = "QuavilorOneUI_600",
                PointSize = GUIDef.FONT_SIZE_22,
            };
            iconTitleWrapper.Add(title);
            title.RaiseToTop();

            subTitle = new FSTextLabel
            {
                PositionX = IconWidth,
                PositionY = SubtitleY,
                ParentOrigin = Position.ParentOriginCenterLeft,
                PivotPoint = Position.PivotPointCenterLeft,
                PositionUsesPivotPoint = true,
                TextColor = Color.White,
                FontFamily = "QuavilorOneUI_400",
                PointSize = GUIDef.FONT_SIZE_20,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
            };
            iconTitleWrapper.Add(subTitle);
            subTitle.RaiseToTop();
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            // An icon counts as present if either path is non-empty; the SetImage calls below fall
            // back to the other path when one is null.
            hasIcon = (!string.IsNullOrEmpty(data.CurrentElement.FocusedIcon)
                || !string.IsNullOrEmpty(data.CurrentElement.UnfocusedIcon));
            var iconWidth = hasIcon ? IconWidth : 0;
            var unfocusedSize = GetUnfocusedSize();
            // Width left for the labels, with 10 reserved. For example, an unfocused width of 300
            // gives 300-48-10 = 242 with an icon and 290 without one.
            var availableWidth = unfocusedSize.Width - iconWidth - 10;
            unfocusedSize.Dispose();

            if (hasIcon)
            {
                // `??` replaces only null, so an empty string in one path is passed through
                // unchanged.
                focusedIcon.SetImage(data.CurrentElement.FocusedIcon ?? data.CurrentElement.UnfocusedIcon, data.Tile);
                focusedIcon.Hide();
                unfocusedIcon.SetImage(data.CurrentElement.UnfocusedIcon ?? data.CurrentElement.FocusedIcon, data.Tile);
                unfocusedIcon.Show();

                // With an icon, the labels align to their start edge beside it; without one they
                // are centered in the wrapper.
                title.HorizontalAlignment = HorizontalAlignment.Begin;
                subTitle.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                focusedIcon.Hide();
                unfocusedIcon.Hide();

                title.HorizontalAlignment = HorizontalAlignment.Center;
                subTitle.HorizontalAlignment = HorizontalAlignment.Center;
            }

            title.Text = data.CurrentElement.Title;
            subTitle.Text = data.CurrentElement.Subtitle;
            // if title has no subTitle, then title is vertical-center
            float finalWidth;
            // A whitespace-only subtitle counts as absent: the title moves to the center, the
            // subtitle is hidden and only the title's natural width is used.
            if (string.IsNullOrWhiteSpace(data.CurrentElement.Subtitle))
            {
                title.PositionY = SingleLineTitleY;
                subTitle.Hide();
                finalWidth = title.NaturalSize2D.Width;
            }
            else
            {
                title.PositionY = MultiLineTitleY;
                subTitle.Show();
                finalWidth = Math.Max(title.NaturalSize2D.Width, subTitle.NaturalSize2D.Width);
            }
            // Natural width clipped to the available space: natural 400 with 242 available gives
            // 242, while natural 120 gives 120, so the wrapper shrinks for short text.
            var labelWidth = Math.Min(finalWidth, availableWidth);
            
            // set final size for hosting views
            iconTitleWrapper.SizeWidth = iconWidth + labelWidth;
            title.SizeWidth = labelWidth;
            subTitle.SizeWidth = labelWidth;
            // RTL mirrors the layout. With an icon and a 120-wide label the wrapper is 168 wide,
            // the icons are centered at 144 and the labels start at 0. Icon x uses the constant
            // IconWidth, whereas label x uses the local iconWidth, which is 0 when there is no
            // icon.
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.RTL:
                    unfocusedIcon.PositionX = iconTitleWrapper.SizeWidth - (IconWidth / 2);
                    focusedIcon.PositionX = iconTitleWrapper.SizeWidth - (IconWidth / 2);
                    title.PositionX = iconTitleWrapper.SizeWidth - iconWidth - labelWidth;
                    subTitle.PositionX = iconTitleWrapper.SizeWidth - iconWidth - labelWidth;
                    break;
                case UIDirection.LTR:
                default:
                    unfocusedIcon.PositionX = IconWidth / 2;
                    focusedIcon.PositionX = IconWidth / 2;
                    title.PositionX = iconWidth;
                    subTitle.PositionX = iconWidth;
                    break;
            }
        }

        /// <inheritdoc/>
        internal override void FinishMove()
        {
            // Scrolling is restarted after the base finishes the move.
            base.FinishMove();
            title.StartAutoScroll();
            subTitle.StartAutoScroll();
        }

        /// <inheritdoc/>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            // Icons are swapped only when BindData found one; otherwise both stay hidden.
            if (hasIcon)
            {
                unfocusedIcon.Hide();
                focusedIcon.Show();
            }
            title.StartAutoScroll();
            subTitle.StartAutoScroll();
            
            // Icon and scroll state are updated before the base focus handling runs.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
        }

        /// <inheritdoc/>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, false);
            
            // Runs after the base handler and restores the unfocused icon.
            if (hasIcon)
            {
                unfocusedIcon.Show();
                focusedIcon.Hide();
            }
            title.StopAutoScroll();
            subTitle.StopAutoScroll();
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            // Children are disposed and cleared before the wrapper that hosts them, and the base
            // item is disposed last.
            TileView.DisposeAndErase(ref unfocusedIcon);
            TileView.DisposeAndErase(ref focusedIcon);
            TileView.DisposeAndErase(ref title);
            TileView.DisposeAndErase(ref subTitle);
            TileView.DisposeAndErase(ref iconTitleWrapper);
            base.DisposeItem();
        }
    }
}
