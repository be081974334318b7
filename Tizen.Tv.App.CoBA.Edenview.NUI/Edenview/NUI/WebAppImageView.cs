/*
 * Tile image view for web apps that puts a "play immediately" badge in the top-right corner of the
 * focused layer. It also takes title and subtitle display modes from the tile's UiExtension JSON.
 * A static counter tracks constructed and disposed instances for debug logging.
 */
using System;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI.Binding;
using Newtonsoft.Json.Linq;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class WebAppImageView : AdvancedImageView
    {
        private EdenImageView playableIcon;
        /// <summary>
        /// Shared by all instances; it goes up once per constructor call and down once per
        /// DisposeItem call.
        /// </summary>
        private static int refCount = 0;

        internal class WebAppExtension
        {
            public string is_playable { get; set; }
            public string title_display_mode { get; set; }
            public string subtitle_display_mode { get; set; }
        }

        private string titleShowAttribute = null;
        private string subtitleShowAttribute = null;

        public WebAppImageView() : base()
        {
            playableIcon = new EdenImageView(GUIDef.IMG_FOLDER + "eden_icon_w_immediately_play.png");
            playableIcon.PivotPoint = PivotPoint.TopRight;
            playableIcon.PositionUsesPivotPoint = true;
            playableIcon.ParentOrigin = ParentOrigin.TopRight;
            // With pivot and parent origin both at top-right, the badge sits 6 px left of and 6 px
            // below the corner.
            playableIcon.Position = new Position(-6, 6, 0);

            focusedLayer.Add(playableIcon);

            refCount++;
            FSLogger.Debug($"REFCNT:{refCount}");
        }

        public override void BindData(TileViewModel tile)
        {
            // JSON properties map onto WebAppExtension by name; a null UiExtension leaves all
            // three values null.
            WebAppExtension webAppExtension = tile.CurrentElement.UiExtension?.ToObject<WebAppExtension>();

            // These are assigned before base.BindData runs, so the overrides below already return
            // this tile's values during that call.
            titleShowAttribute = webAppExtension?.title_display_mode;
            subtitleShowAttribute = webAppExtension?.subtitle_display_mode;

            base.BindData(tile);

            // A missing value counts as "0"; only the exact string "1" shows the badge.
            string isPlayable = webAppExtension?.is_playable ?? "0";
            if (isPlayable.Equals("1"))
            {
                playableIcon.Show();
            }
            else
            {
                playableIcon.Hide();
            }
        }

        public override void DisposeItem()
        {
            refCount--;
            FSLogger.Debug($"REFCNT:{refCount}");

            // The badge is released before the base view disposes its own parts.
            TileView.DisposeAndErase(ref playableIcon);
            base.DisposeItem();
        }

        /// <summary>
        /// Returns null when the tile has no extension or the JSON has no such field.
        /// </summary>
        protected override string TitleShowAttribute()
        {
            return titleShowAttribute;
        }
        protected override string SubtitleShowAttribute()
        {
            return subtitleShowAttribute;
        }
    }
}
