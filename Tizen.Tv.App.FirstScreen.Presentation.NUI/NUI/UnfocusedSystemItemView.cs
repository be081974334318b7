/*
 * Builds the unfocused look of a launcher system-row tile: a single icon in a 40 by 94 slot, plus
 * a count badge that is created when first needed. BindData sets the icon from the element's
 * unfocused image and reads the badge count from the element's UI extension data. DisposeItem
 * frees the badge before the icon, then lets the base class dispose the tile.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Unfocused the view of the tiles in the system row in launcher.
    /// </summary>
    internal class UnfocusedSystemItemView : TileView
    {
        internal class Extension
        {
            public int badge_number { get; set; }
        }

        /// <summary>
        /// Half the unfocused width, 40 / 2 = 20.
        /// </summary>
        private static readonly float UnfocusedPositionX = GetUnfocusedSize().Width / 2;

        private FSEdenImageView unfocusedIcon = null;
        private BadgeLabel unfocusedBadge = null;

        private int badgeNumber = 0;

        public UnfocusedSystemItemView() : base()
        {
            //[UnFocus]
            {
                unfocusedIcon = new FSEdenImageView();
                unfocusedIcon.PositionUsesPivotPoint = true;
                unfocusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
                // With a centre pivot on the left-centre origin, the icon's centre sits 20 pixels
                // in, the middle of the 40-wide slot.
                unfocusedIcon.PivotPoint = PivotPoint.Center;
                unfocusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                unfocusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                unfocusedIcon.PositionX = UnfocusedPositionX;
                Add(unfocusedIcon);
            }
        }

        private void CreateUnfocusedBadge()
        {
            unfocusedBadge = new BadgeLabel(
                 GUIDef.NOTI_BADGE_BG_N,
                 GUIDef.NOTI_BADGE_DIGIT_N);

            unfocusedBadge.PivotPoint = Position.PivotPointTopRight;
            unfocusedBadge.ParentOrigin = Position.ParentOriginTopRight;
            // Pins the badge to the icon's top-right corner, offset 2 right and 8 up.
            unfocusedBadge.Position2D = new Position2D(2, -8);
            unfocusedBadge.PositionUsesPivotPoint = true;
            unfocusedBadge.RaiseToTop();

            unfocusedIcon.Add(unfocusedBadge);
        }

        public override void BindData(TileViewModel data)
        {

            unfocusedIcon.SetImage(data.CurrentElement?.UnfocusedIcon, data.Tile);

            var extension = data.CurrentElement?.UiExtension?.ToObject<Extension>();
            // A missing element, missing extension or absent key gives 0; only a positive count
            // creates or shows the badge, and the badge is reused on later binds.
            badgeNumber = extension?.badge_number ?? 0;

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
            if (unfocusedBadge != null)
            {
                DisposeAndErase(ref unfocusedBadge);
            }
            DisposeAndErase(ref unfocusedIcon);

            base.DisposeItem();
        }

        /// <summary>
        /// Each call returns a new Size2D of 40 by 94.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            return new Size2D(40, 94);
        }
    }
}
