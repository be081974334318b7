/*
 * Builds one music tile: a 190-pixel square icon with a title label below it, plus a shadow
 * outline that shows while the tile has focus. The title's point size follows the FocusZoom
 * accessibility setting. That setting is read once in the constructor and then kept current
 * through OnChange, because the constructor registers the view as a config listener. BindData
 * switches between an icon-plus-caption layout and a text-only layout, depending on whether the
 * item carries data. DisposeItem frees the child views and unregisters the listener.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components.MusicID;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class MusicIDItemView : View, IConfigIntListener
    {
        protected static readonly int UnfocusedHeight = 250;
        protected static readonly float FocusScaleRatio = 1.28f;
        protected static readonly float SelectedScaleRatio = 1.1f;
        /// <summary>
        /// True when FocusZoom is nonzero; it selects the 32-point title instead of 26 and stops
        /// OnFocused from starting auto-scroll.
        /// </summary>
        private bool _enlarge;

        private ImageView image = null;
        private ImageView itemOutlineShadow = null;
        private TextLabel title = null;
        public MusicIDItemView() : base()
        {
            // Must run before the title is built, because the title's starting point size is
            // chosen from _enlarge.
            InitAccessibility();
            BackgroundColor = Color.White;

            /// icon
            image = new ImageView();
            image.Position = new Position(0,0,0);
            image.Size2D = new Size2D(190,190);
            image.BackgroundColor = Color.White;
            Add(image);

            /// title
            title = new TextLabel();
            // The title sits under the icon and is 170 wide, which leaves a 10-pixel margin on
            // each side of the 190-wide tile.
            title.Position = new Position(10,220,0);
            title.FontFamily = "QuavilorOne 600";
            title.SizeWidth = 170;
            if (_enlarge)
            {
                title.PointSize = 32;
            }
            else
            {
                title.PointSize = 26;
            }
            title.TextColor = new Color(0.15f, 0.15f, 0.15f, 1.0f);
            title.PivotPoint = Position.PivotPointCenterLeft;
            title.PositionUsesPivotPoint = true;
            // Immediate stop mode makes the scrolling halt at once when OnUnfocused turns
            // auto-scroll off.
            title.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.VerticalAlignment = VerticalAlignment.Center;
            Add(title);

            // Registering here keeps the title size in step with later FocusZoom changes;
            // DisposeItem removes the registration.
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.FocusZoom, this);
        }

        private void InitAccessibility()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.FocusZoom, out int enlarge);
            // Any nonzero stored value counts as enabled.
            _enlarge = (enlarge == 0) ? false : true;
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            // Only FocusZoom is acted on; any other key is just logged.
            if(key == ConfigAdapter.EIntKey.FocusZoom)
            {
                EnlargeChangeCB(changedValue);
            }
            else
            {
                Logger.Error("[MusicID] itemView, OnUnfocused");
            }
        }

        private void EnlargeChangeCB(int value)
        {
            if (value == 0)
            {
                _enlarge = false;
                // The title is null after DisposeItem, so this check keeps a late notification
                // from failing.
                if(title != null)
                    title.PointSize = 26;
            }
            else
            {
                _enlarge = true;
                if (title != null)
                    title.PointSize = 32;
            }
        }

        public void CreateOutlineShadow()
        {
            itemOutlineShadow = new ImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
            itemOutlineShadow.ParentOrigin = Position.PivotPointTopLeft;
            itemOutlineShadow.PivotPoint = Position.PivotPointTopLeft;
            // With this policy the shadow follows the parent's size plus SizeModeFactor, making it
            // 18 pixels wider and 40 taller. The -9, -20 offset centres that margin, so the shadow
            // spills 9 pixels left and right and 20 above and below.
            itemOutlineShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            itemOutlineShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            itemOutlineShadow.SizeModeFactor = new Vector3(18f, 40f, 0f);
            itemOutlineShadow.Position = new Position(-9, -20, 0f);
            itemOutlineShadow.Border = new Rectangle(11, 11, 22, 22);
            Add(itemOutlineShadow);
        }

        public void OnFocused()
        {
            Logger.Error("[MusicID] itemView, onFocused");
            // The shadow is created only on first focus, so a tile that never gets focus never
            // builds it.
            if (itemOutlineShadow == null)
            {
                CreateOutlineShadow();
            }
            itemOutlineShadow?.Show();
            // Auto-scroll starts only when the text is wider than the 170-pixel label and the
            // large font is off. For example, a natural width of 230 scrolls, but a width of 150
            // does not.
            if (title != null && title.NaturalSize2D.Width > title.SizeWidth && !_enlarge)
            {
                title.EnableAutoScroll = true;
            }
        }

        public void OnUnfocused()
        {
            Logger.Error("[MusicID] itemView, OnUnfocused");
            itemOutlineShadow?.Hide();
            if (title != null)
            {
                title.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Frees the image, the title and any shadow, setting each field to null, then stops
        /// FocusZoom notifications. BindData must not be called afterwards, because image and title
        /// are then null.
        /// </summary>
        public void DisposeItem()
        {
            MusicIDUtil.DisposeAndErase(ref image);
            MusicIDUtil.DisposeAndErase(ref title);
            if(itemOutlineShadow != null)
            {
                MusicIDUtil.DisposeAndErase(ref itemOutlineShadow);
            }
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.FocusZoom, this);
        }
        /// <summary>
        /// Null data leaves the view unchanged. Otherwise both branches rewrite position, size,
        /// line mode and alignment, so a recycled view that switches layout carries nothing over.
        /// </summary>
        public MusicIDItemView BindData(ResourceMusicIDItemData data)
        {
            if (data == null)
            {
                return this;
            }

            // Text-only layout: the image grows to the full 190x250 tile. Because the title's
            // pivot is centre-left, y 125 is the label's vertical middle, so the 200-tall
            // multi-line label spans from 25 to 225.
            if (data.extension.contain_data == "false")
            {
                title.Position = new Position(10, 125, 0);
                title.MultiLine = true;
                title.Size2D = new Size2D(170, 200);
                title.VerticalAlignment = VerticalAlignment.Center;
                title.HorizontalAlignment = HorizontalAlignment.Center;
                image.Size2D = new Size2D(190, 250);
                image.SetImage("");
            }
            else
            {
                // Icon layout: the 40-tall title is centred on y 220, so it spans from 200 to 240,
                // just below the 190-tall icon.
                title.Position = new Position(10, 220, 0);
                title.Size2D = new Size2D(170, 40);
                title.MultiLine = false;
                title.VerticalAlignment = VerticalAlignment.Center;
                title.HorizontalAlignment = HorizontalAlignment.Center;
                image.Size2D = new Size2D(190, 190);
                Logger.Error($"data.unfocused_icon = {data.unfocused_icon}");
                image.SetImage(data.unfocused_icon);
            }
            title.Text = data.title;
            return this;
        }
    }
}
