/*
 * Builds the unfocused look of a system tile: one icon centered in a 40 by 94 area, with a
 * notification badge on the icon's top-right corner. BindData sets the icon from the element's
 * unfocused image and then creates, updates or hides the badge from the badge_number in the
 * element's UI extension. DisposeItem releases the badge if it was made, then the icon, then the
 * view.
 */
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class UnfocusedSystemItemView : TileView
    {
        private EdenImageView unfocusedIcon = null;
        private BadgeLabel unfocusedBadge = null;
        private int badgeNumber = 0;

        public UnfocusedSystemItemView()
        {
            unfocusedIcon = new EdenImageView();
            unfocusedIcon.PositionUsesPivotPoint = true;
            unfocusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
            // With a CenterLeft origin, a Center pivot and PositionX 20, the icon's center sits in
            // the middle of the 40-wide area.
            unfocusedIcon.PivotPoint = PivotPoint.Center;
            unfocusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            unfocusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;

            using (var size = GetUnfocusedSize())
            {
                unfocusedIcon.PositionX = size.Width / 2f;
            }

            Add(unfocusedIcon);
        }

        /// <summary>
        /// Created lazily the first time a positive badge number is bound, then reused; it sits 2
        /// px right and 8 px up from the icon's top-right corner.
        /// </summary>
        private void CreateUnfocusedBadge()
        {
            unfocusedBadge = new BadgeLabel(GUIDef.NOTI_BADGE_BG_N, GUIDef.NOTI_BADGE_DIGIT_N);
            unfocusedBadge.PivotPoint = Position.PivotPointTopRight;
            unfocusedBadge.ParentOrigin = Position.ParentOriginTopRight;
            unfocusedBadge.Position2D = new Position2D(2, -8);
            unfocusedBadge.PositionUsesPivotPoint = true;
            unfocusedBadge.RaiseToTop();
            unfocusedIcon.Add(unfocusedBadge);
        }

        internal class Extension
        {
            public int badge_number { get; set; }
        }

        public override void BindData(TileViewModel data)
        {
            unfocusedIcon.SetImage(data.CurrentElement?.UnfocusedIcon, data.Tile);

            var ext = data.CurrentElement?.UiExtension?.ToObject<Extension>();
            // A missing extension or field gives 0, which hides any existing badge rather than
            // disposing it.
            badgeNumber = ext?.badge_number ?? 0;

            if (badgeNumber > 0)
            {
                if (unfocusedBadge == null)
                {
                    CreateUnfocusedBadge();
                }
                unfocusedBadge.SetNumber(badgeNumber);
                unfocusedBadge.Show();
            }
            else
            {
                unfocusedBadge?.Hide();
            }
        }

        public override void DisposeItem()
        {
            // The badge exists only if a positive badge number was ever bound.
            if (unfocusedBadge != null)
            {
                EraseUtil.DisposeAndErase(ref unfocusedBadge);
            }
            DisposeAndErase(ref unfocusedIcon);

            base.DisposeItem();
        }

        /// <summary>
        /// Each call makes a new Size2D, which the constructor disposes with using.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            return new Size2D(40, 94);
        }
    }
}
