/*
 * Shows a web-app tile image and reads a playable flag and the title and subtitle display modes
 * from the tile's JSON UI extension. The modes are kept in fields that the two overridden
 * attribute methods return, and the flag shows or hides a badge on the focused layer. A static
 * counter goes up with each construction and down with each DisposeItem, and it is logged each
 * time.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.Components;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

using Tizen.Multimedia;
using Tizen.TV.Multimedia;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;
using Newtonsoft.Json.Linq;

using Debug = System.Diagnostics.Debug;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    class WebAppImageView : AdvancedImageView
    {
        private static int refCount = 0;
        FSEdenImageView playableIcon;
        /// <summary>
        /// Newtonsoft's ToObject fills these properties from extension keys of the same names, and
        /// keys that are absent leave them null.
        /// </summary>
        internal class WebAppExtension
        {
            public string is_playable
            {
                get;set;
            }
            public string title_display_mode
            {
                get;set;
            }
            public string subtitle_display_mode
            {
                get;set;
            }
        }
        private string titleShowAttribute = null;
        private string subtitleShowAttribute = null;

        public WebAppImageView() : base()
        {
            string imgPath = Tizen.Tv.App.FirstScreen.Presentation.NUI.GUIDef.IMG_FOLDER + "eden_icon_w_immediately_play.png";
            playableIcon = new FSEdenImageView(imgPath);
            playableIcon.PivotPoint = PivotPoint.TopRight;
            playableIcon.PositionUsesPivotPoint = true;
            playableIcon.ParentOrigin = ParentOrigin.TopRight;
            // With the pivot point and parent origin both top-right, this puts the badge's
            // top-right corner 6 left of and 6 below the layer's top-right corner.
            playableIcon.Position = new Position(-6f, 6f, 0);
            focusedLayer.Add(playableIcon);

            refCount++;
            Logger.Debug("REFCNT:" + refCount);
        }

        public override void BindData(TileViewModel tile)
        {
            WebAppExtension extension = tile.CurrentElement.UiExtension?.ToObject<WebAppExtension>();
            // These are stored before base.BindData, so the attribute overrides already return
            // this tile's modes if the base reads them while binding.
            titleShowAttribute = extension?.title_display_mode;
            subtitleShowAttribute = extension?.subtitle_display_mode;
            base.BindData(tile);

            // A missing extension or key counts as "0", and only the exact string "1" shows the
            // badge.
            string is_playable = extension?.is_playable ?? "0";
            if (is_playable.Equals("1"))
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
            Logger.Debug("REFCNT:" + refCount);
            TileView.DisposeAndErase(ref playableIcon);
            base.DisposeItem();
        }
        protected override String TitleShowAttribute()
        {
            return titleShowAttribute;
        }
        protected override String SubtitleShowAttribute()
        {
            return subtitleShowAttribute;
        }

    }
}
