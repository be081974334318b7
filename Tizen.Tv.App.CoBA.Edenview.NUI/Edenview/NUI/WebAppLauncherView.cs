/*
 * Shows a web app launcher tile that overlays a lock icon at the top-right of its remind view when
 * the element's UI extension sets is_lock. Static helpers derive the unfocused, focused and
 * selected sizes from the icon sizes held on the model.
 */
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class WebAppLauncherView : ContentItemView
    {
        internal class WebAppLauncherExtension
        {
            /// <summary>
            /// The name matches the JSON key; a missing key deserialises as false.
            /// </summary>
            public bool is_lock { get; set; }
        }

        private EdenImageView lockIcon;

        private bool bLock = false;
        public bool isLock
        {
            get
            {
                return bLock;
            }
            set
            {
                bLock = value;
                // The icon is built on demand if the field is null, then raised so it sits above
                // the other remind view children.
                if(bLock)
                {
                    if (lockIcon == null)
                        m_CreateLockIcon();

                    lockIcon.Show();
                    lockIcon.RaiseToTop();
                }
                else
                {
                    lockIcon?.Hide();
                }
            }
        }

        public WebAppLauncherView(LauncherView launcherView) : base(launcherView)
        {
            m_CreateLockIcon();
        }

        private void m_CreateLockIcon()
        {
            lockIcon = new EdenImageView(GUIDef.LAUNCHER_TILE_LOCK_N);
            lockIcon.PositionUsesPivotPoint = true;
            lockIcon.ParentOrigin = ParentOrigin.TopRight;
            lockIcon.PivotPoint = PivotPoint.TopRight;
            // Offsets the icon 5 left and 5 down from the parent's top-right corner, since pivot
            // and parent origin are both top-right.
            lockIcon.Position = new Position(-5.0f, 5.0f);
            lockIcon.HeightResizePolicy = ResizePolicyType.FitToChildren;
            lockIcon.WidthResizePolicy = ResizePolicyType.FitToChildren;
            remindView.Add(lockIcon);
            lockIcon.Hide();
        }

        public override void BindData(TileViewModel data)
        {
            WebAppLauncherExtension pChannelExtension = data.CurrentElement.UiExtension?.ToObject<WebAppLauncherExtension>();

            // A missing extension leaves the tile unlocked; the lock state is set before the base
            // binding runs.
            isLock = pChannelExtension?.is_lock ?? false;
            base.BindData(data);
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref lockIcon);
            base.DisposeItem();
        }

        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            Size2D size = tile.UnfocusedIconSize;
            if (size != null)
            {
                return size.ScaleToHeight(94);

            }

            // A missing size is logged and yields 0 by 0 instead of throwing.
            FSLogger.Error("Could not get size for " + tile.CurrentElement?.UnfocusedIcon);
            return new Size2D(0, 0);
        }

        public static Size2D GetFocusedSize(TileViewModel tile)
        {
            Size2D size = tile.FocusedIconSize;
            if (size != null)
            {
                return size.ScaleToHeight(138);

            }

            FSLogger.Error("Could not get size for " + tile.CurrentElement?.FocusedIcon);
            return new Size2D(0, 0);
        }

        public static Size2D GetSelectedSize(TileViewModel tile)
        {
            // Starts from the focused size already scaled with 138, scales it again with 118 and
            // disposes the intermediate; a missing focused size passes 0 by 0 through.
            using (var focusedSize = GetFocusedSize(tile))
            {
                return focusedSize.ScaleToHeight(118);
            }
        }
    }
}
