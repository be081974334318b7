/*
 * A launcher tile for a web app that can show a lock icon at the top-right corner of its remind
 * view. The icon is created in the constructor and again by the isLock setter if it is null; the
 * setter shows or hides it. BindData sets isLock from the element's UI extension. The static
 * helpers give icon sizes for the unfocused, focused and selected states by scaling to fixed
 * heights.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class WebAppLauncherView : ContentItemView
    {
        private FSEdenImageView lockIcon;
        public bool isLock
        {
            get { return bLock; }
            // Setting true recreates the icon if it is null and raises it above the other children
            // of the remind view; setting false only hides it.
            set
            {
                bLock = value;
                if (bLock)
                {
                    if (lockIcon == null)
                    {
                        m_CreateLockIcon();
                    }
                    lockIcon.Show();
                    lockIcon.RaiseToTop();
                }
                else
                {
                    lockIcon?.Hide();
                }

            }
        }

        private bool bLock = false;

        public WebAppLauncherView(LauncherView launcherView) : base(launcherView)
        {
            m_CreateLockIcon();
        }

        private void m_CreateLockIcon()
        {
            lockIcon = new FSEdenImageView(GUIDef.LAUNCHER_TILE_LOCK_N);
            lockIcon.PositionUsesPivotPoint = true;
            lockIcon.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
            lockIcon.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
            // With a top-right pivot and parent origin, this places the icon 5 pixels in from the
            // right edge and 5 pixels down from the top.
            lockIcon.Position = new Tizen.NUI.Position(-5, 5);
            lockIcon.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            lockIcon.WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            remindView.Add(lockIcon);
            // The icon starts hidden until isLock is set to true.
            lockIcon.Hide();
        }

        public override void BindData(TileViewModel data)
        {
            WebAppLauncherExtension extension = data.CurrentElement.UiExtension?.ToObject<WebAppLauncherExtension>();
            // A missing extension or a missing is_lock value leaves the tile unlocked.
            isLock = extension?.is_lock ?? false;
            base.BindData(data);
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref lockIcon);
            base.DisposeItem();
        }

        internal class WebAppLauncherExtension
        {
            public bool is_lock { get; set; } = false;
        }

        public static Tizen.NUI.Size2D GetUnfocusedSize(TileViewModel tile)
        {
            var size = tile.UnfocusedIconSize;
            // Without a known icon size, an error is logged and a 0x0 size is returned.
            if (size != null)
            {
                return size.ScaleToHeight(94);
            }
            Logger.Error("Could not get size for " + tile.CurrentElement?.UnfocusedIcon);
            return new Tizen.NUI.Size2D(0, 0);
        }

        public static Tizen.NUI.Size2D GetFocusedSize(TileViewModel tile)
        {
            var size = tile.FocusedIconSize;
            if (size != null)
            {
                return size.ScaleToHeight(138);
            }
            Logger.Error("Could not get size for " + tile.CurrentElement?.FocusedIcon);
            return new Tizen.NUI.Size2D(0, 0);
        }

        public static Tizen.NUI.Size2D GetSelectedSize(TileViewModel tile)
        {
            // The focused size, already scaled to height 138, is rescaled to 118; the using block
            // disposes that intermediate Size2D.
            using (var size = GetFocusedSize(tile))
            {
                return size.ScaleToHeight(118);
            }
        }
    }
}
