/*
 * Builds a launcher tile that shows an optional icon next to a title and an optional subtitle,
 * grouped in one wrapper centred inside remindView. The constructor creates the elements once.
 * BindData then works out whether there is an icon, lays out the text, and sets the wrapper's
 * width so that icon and text stay centred as a group, mirroring the X positions for right-to-left
 * layouts. OnFocused and OnUnfocused swap the two icons, switch a title that contains a line break
 * between a single line at 26 points and multiple lines at 23 points, and start or stop text
 * scrolling. Static size helpers scale the tile's background sizes to fixed heights and fall back
 * to fixed sizes with an error log.
 */
using Newtonsoft.Json.Linq;
using System;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class IconTitleLauncherView : ContentItemView
    {
        // Elements
        private EdenImageView focusedIcon;
        private EdenImageView unfocusedIcon;
        private View iconTitleWrapper;
        private TextLabel title;
        private TextLabel subTitle;

        /// <summary>
        /// Horizontal space kept for the icon: each icon is centred at half of it (24), and text
        /// starts at it when an icon is present.
        /// </summary>
        private static readonly float IconWidth = 48;
        private static readonly float MultiLineTitleY = 0;
        /// <summary>
        /// With a subtitle, the title moves up 15 and the subtitle sits 15 below the wrapper's
        /// vertical centre.
        /// </summary>
        private static readonly float TitleYwithSubtitle = -15;
        private static readonly float SubtitleY = 15;

        /// <summary>
        /// Set in BindData and read by the focus handlers, so an item without icons never shows
        /// either icon.
        /// </summary>
        private bool hasIcon = false;

        public IconTitleLauncherView(LauncherView launcherView)
            : base(launcherView)
        {
            // The wrapper's height follows the unfocused tile height, and BindData sets its width
            // for each item. Because it is centred, a narrower wrapper keeps the icon-plus-text
            // group in the middle of the tile.
            iconTitleWrapper = new View()
            {
                SizeHeight = GetUnfocusedSize().Height,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true
            };
            remindView.Add(iconTitleWrapper);
            iconTitleWrapper.RaiseToTop();

            // Anchored to the wrapper's left edge and centred 24 in. It stays hidden until
            // BindData finds an icon.
            unfocusedIcon = new EdenImageView()
            {
                PositionX = IconWidth / 2,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true
            };
            iconTitleWrapper.Add(unfocusedIcon);
            unfocusedIcon.RaiseToTop();
            unfocusedIcon.Hide();

            // Placed at the same spot as the unfocused icon with a fixed per-axis scale, and shown
            // only while focused.
            focusedIcon = new EdenImageView()
            {
                PositionX = IconWidth / 2,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                Scale = new Vector3(0.68163265f, 0.671428537f, 1)
            };
            iconTitleWrapper.Add(focusedIcon);
            focusedIcon.RaiseToTop();           
            focusedIcon.Hide();

            // The title's left edge starts after the icon space and it is centred vertically.
            // BindData resets X when there is no icon or the direction is right-to-left.
            title = new TextLabel()
            {
                PositionX = IconWidth,
                PositionY = MultiLineTitleY,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true
            };
            title.TextColor = Color.White;
            title.FontFamily = GUIDef.FONT_FAMILY_QUAVILOR_ONE_UI_600;
            title.PointSize = GUIDef.FONT_SIZE_26;
            title.ShadowColor = new Color(0, 0, 0, 0.15f);
            title.ShadowOffset = new Vector2(2, 2);
            iconTitleWrapper.Add(title);
            title.RaiseToTop();

            // The subtitle takes its natural height, and BindData sets its width to match the
            // title.
            subTitle = new TextLabel()
            {
                PositionX = IconWidth,
                PositionY = SubtitleY,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true
            };
            subTitle.TextColor = Color.White;
            subTitle.FontFamily = GUIDef.FONT_FAMILY_QUAVILOR_ONE_UI_400;
            subTitle.PointSize = GUIDef.FONT_SIZE_20;
            subTitle.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            iconTitleWrapper.Add(subTitle);
            subTitle.RaiseToTop();
        }
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            // to set text before iconTitleWrapper's width is calculated.
            hasIcon = !string.IsNullOrEmpty(data.CurrentElement.FocusedIcon) || !string.IsNullOrEmpty(data.CurrentElement.UnfocusedIcon);

            float IconWidthIfAny = hasIcon ? IconWidth : 0;
            // Width left for text: unfocused width minus icon space minus a 10 margin. For
            // example, with width 167 and an icon, 167 - 48 - 10 = 109.
            float largestElementWidth = GetUnfocusedSize().Width - IconWidthIfAny - 10;

            if(hasIcon)
            {
                focusedIcon.SetImage(data.CurrentElement.FocusedIcon ?? data.CurrentElement.UnfocusedIcon, data.Tile);
                focusedIcon.Hide();

                unfocusedIcon.SetImage(data.CurrentElement.UnfocusedIcon ?? data.CurrentElement.FocusedIcon, data.Tile);
                unfocusedIcon.Show();

                // Next to an icon the text is aligned to the start; without one it is centred in
                // the wrapper.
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

            // process title
            title.Text = data.CurrentElement.Title;
            // The view is reused across items, so both branches reset MultiLine and PointSize. A
            // title with a line break shows as multiple lines at 23 points, and any other title as
            // one line at 26 points.
            if (title.Text.Contains(StringExtension.NEW_LINE))
            {
                title.PointSize = GUIDef.FONT_SIZE_23;
                title.MultiLine = true;
            }
            else
            {
                title.MultiLine = false;
                title.PointSize = GUIDef.FONT_SIZE_26;
            }

            // process subtitle
            subTitle.Text = data.CurrentElement.Subtitle;

            float widthOfLargestElement;
            // adjust title, subtitle position
            if(string.IsNullOrWhiteSpace(data.CurrentElement.Subtitle))
            {
                title.PositionY = MultiLineTitleY;
                subTitle.Hide();

                // Natural sizes are read after the text and font are set, so they reflect this
                // item's text.
                widthOfLargestElement = title.NaturalSize2D.Width;
                FSLogger.Debug("title = " + title.Text);
            }
            else
            {
                title.PositionY = TitleYwithSubtitle;
                subTitle.Show();

                widthOfLargestElement = Math.Max(title.NaturalSize2D.Width, subTitle.NaturalSize2D.Width);
                FSLogger.Debug("title = " + title.Text + ", subtitle = " + subTitle.Text);
            }

            // The text width is the natural width capped at the available width. With 109
            // available, a natural width of 80 keeps 80 and the wrapper becomes 48 + 80 = 128; a
            // natural width of 200 is cut to 109, leaving the rest to auto-scroll.
            float elementWidth = Math.Min(widthOfLargestElement, largestElementWidth);
            // adjust width
            iconTitleWrapper.SizeWidth = IconWidthIfAny + elementWidth;
            title.SizeWidth = elementWidth;
            subTitle.SizeWidth = elementWidth;

            // adjust icon,title,subtitle X position
            switch(SystemProperty.Instance.UIDirection)
            {
                // The layout is mirrored. With the 128-wide example, each icon centre sits at 128
                // - 24 = 104 and text starts at 128 - 48 - 80 = 0. Without an icon the text also
                // starts at 0.
                case UIDirection.RTL:
                    {
                        unfocusedIcon.PositionX = iconTitleWrapper.SizeWidth - IconWidth / 2;
                        focusedIcon.PositionX = iconTitleWrapper.SizeWidth - IconWidth / 2;
                        title.PositionX = iconTitleWrapper.SizeWidth - IconWidthIfAny - elementWidth;
                        subTitle.PositionX = iconTitleWrapper.SizeWidth - IconWidthIfAny - elementWidth;
                        break;
                    }
                // Any direction other than RTL uses the left-to-right layout set up in the
                // constructor.
                case UIDirection.LTR:
                default:
                    {
                        unfocusedIcon.PositionX = IconWidth / 2;
                        focusedIcon.PositionX = IconWidth / 2;
                        title.PositionX = IconWidthIfAny;
                        subTitle.PositionX = IconWidthIfAny;
                        break;
                    }
            }
        }

        /// <summary>
        /// Restarts scrolling of both labels once the base move has finished.
        /// </summary>
        internal override void FinishMove()
        {
            base.FinishMove();
            title.StartAutoScroll();
            subTitle.StartAutoScroll();
        } 

        /// <summary>
        /// Before scrolling starts, a multi-line title becomes a single line at 26 points. The
        /// buttonText argument is not forwarded; the base receives null.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            if (hasIcon)
            {
                unfocusedIcon.Hide();
                focusedIcon.Show();
            }
            if(title.MultiLine)
            {
                title.MultiLine = false;
                title.PointSize = GUIDef.FONT_SIZE_26;
            }

            title.StartAutoScroll();
            subTitle.StartAutoScroll();
            base.OnFocused(tile, ttsMode, groupCount, groupTile, null);
        }
        /// <summary>
        /// Puts the unfocused icon back and restores the 23-point multi-line layout for titles
        /// containing a line break, then stops scrolling. The selected flag is not passed to the
        /// base call.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile);
            if (hasIcon)
            {
                unfocusedIcon.Show();
                focusedIcon.Hide();
            }
            if (title.Text.Contains(StringExtension.NEW_LINE))
            {
                title.PointSize = GUIDef.FONT_SIZE_23;
                title.MultiLine = true;
            }

            title.StopAutoScroll();
            subTitle.StopAutoScroll();
        }

        /// <summary>
        /// The icons and labels are disposed before the wrapper that holds them, and the base class
        /// is cleaned up last.
        /// </summary>
        public override void DisposeItem()
        {
            DisposeAndErase<EdenImageView>(ref unfocusedIcon);
            DisposeAndErase<EdenImageView>(ref focusedIcon);

            DisposeAndErase(ref title);
            DisposeAndErase(ref subTitle);
            
            DisposeAndErase<View>(ref iconTitleWrapper);
            base.DisposeItem();
        }

        /// <summary>
        /// Scales the tile's unfocused background size to a height of 94. If no size is set, it
        /// logs an error and returns 167×94.
        /// </summary>
        public new static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            Size2D size = tile.UnfocusedBgSize;
            if (size != null)
            {
                return size.ScaleToHeight(94);
            }
            else
            {
                FSLogger.Error("return default size");
                return new Size2D(167, 94);
            }
        }
        /// <summary>
        /// Same as the unfocused case at a height of 138, with 245×138 as the fallback.
        /// </summary>
        public new static Size2D GetFocusedSize(TileViewModel tile)
        {
            Size2D size = tile.FocusedBgSize;
            if (size != null)
            {
                return size.ScaleToHeight(138);
            }
            else
            {
                FSLogger.Error("return default size");
                return new Size2D(245, 138);
            }
        }
        /// <summary>
        /// Derived from the focused size, including its fallback, rescaled to a height of 118.
        /// </summary>
        public new static Size2D GetSelectedSize(TileViewModel tile)
        {
            Size2D size = GetFocusedSize(tile);
            return size.ScaleToHeight(118);
        }
    }
}
