using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// This class is the source icon view derived from AcceleratorIconView
    /// </summary>
    internal class SourceIconView : AcceleratorIconView
    {
        protected static readonly float FocusScaleRatio = 1.37f;
        private static readonly Size2D UnfocusedSize = new Size2D(228, UnfocusedHeight);
        protected static readonly Position IconPosition = new Position(0.0f, -37.0f, 0.0f);
        private static Size2D SmallIconUnfocusedSize = new Size2D(58, 58);
        private static Size2D SmallIconFocusedSize = new Size2D(55, 55);
        private static readonly Position TitleSinglelinePosition = new Position(0.0f, 66.0f, 0.0f);
        private static readonly Position firstIconPosition = new Position(35.0f, -39.0f, 0.0f);
        private static readonly Position secondIconPosition = new Position(58.0f, -39.0f, 0.0f);

        internal class SourceExtension
        {
            /// <summary>
            /// 작은 아이콘 크기 사용 여부
            /// </summary>
            public bool icon_downscale { get; set; }

            /// <summary>
            /// check_icon 아이콘 표시 여부
            /// </summary>
            public bool current_source { get; set; }

            /// <summary>
            /// 전원 아이콘 표시 여부 (2 : 전원 off 일때 표시)
            /// </summary>
            public int power_state { get; set; }

            /// <summary>
            /// 소스 상태 아이콘
            /// </summary>
            public string check_icon { get; set; }

            /// <summary>
            /// 전원 아이콘
            /// </summary>
            public string power_off_icon { get; set; }
        }

        private EdenImageView checkImage;

        private EdenImageView powerOffImage;

        /// <summary>
        /// The constructor
        /// </summary>
        public SourceIconView() : base()
        {
            unfocusedBg.Position = IconPosition;
            remindLayer.Position = IconPosition;

            // The inverse of the 1.37 focus ratio cancels that scale on the text, so title and
            // subtitle do not enlarge with the focused tile.
            title.ScaleRatio = new Vector3(1.0f / FocusScaleRatio, 1.0f / FocusScaleRatio, 1.0f);
            subtitle.ScaleRatio = new Vector3(1.0f / FocusScaleRatio, 1.0f / FocusScaleRatio, 1.0f);

            checkImage = new EdenImageView();
            checkImage.PositionUsesPivotPoint = true;
            checkImage.PivotPoint = PivotPoint.Center;
            checkImage.ParentOrigin = ParentOrigin.Center;
            checkImage.Position = firstIconPosition;
            // Both badges are children of remindLayer and take its IconPosition offset.
            remindLayer.Add(checkImage);
            checkImage.RaiseToTop();

            powerOffImage = new EdenImageView();
            powerOffImage.PositionUsesPivotPoint = true;
            powerOffImage.PivotPoint = PivotPoint.Center;
            powerOffImage.ParentOrigin = ParentOrigin.Center;
            powerOffImage.Position = secondIconPosition;
            remindLayer.Add(powerOffImage);
            powerOffImage.RaiseToTop();
        }

        /// <summary>
        /// Binding Data.
        /// </summary>
        /// <param name="data">ViewModel data.</param>
        public override void BindData(TileViewModel data)
        {
            // Backgrounds are set before base.BindData and again when the view is already focused,
            // so a rebound view shows the right state at once.
            unfocusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_N, null);
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            if(Focused)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            }
            base.BindData(data);

            // A missing Tile is logged and the binding below is skipped.
            if (data?.Tile == null)
            {
                FSLogger.Exception(new System.Exception("Param Value can not be empty!"));
                return;
            }

            var uiExtension = data.CurrentElement.UiExtension?.ToObject<SourceExtension>();

            // A missing extension or a false flag both give the default icon sizes. Here the small
            // focused size (55) is smaller than the unfocused one (58).
            if (uiExtension?.icon_downscale ?? false)
            {
                unfocusedIcon.Size2D = SmallIconUnfocusedSize;
                focusedIcon.Size2D = SmallIconFocusedSize;
            }
            else
            {
                unfocusedIcon.Size2D = AcceleratorIconView.IconUnfocusedSize;
                focusedIcon.Size2D = AcceleratorIconView.IconFocusedSize;
            }

            // The power badge takes the first slot when there is no check badge, and moves to the
            // second slot (x 58) when the check badge takes x 35.
            if (uiExtension?.current_source ?? false)
            {
                checkImage.SetImage(uiExtension?.check_icon, data.Tile);
                checkImage.Show();

                powerOffImage.Position = secondIconPosition;
            }
            else
            {
                checkImage.Hide();

                powerOffImage.Position = firstIconPosition;
            }

            // Only power_state 2 shows the power-off badge. Any other value, or no extension,
            // hides it.
            if (uiExtension?.power_state == 2)
            {
                powerOffImage.SetImage(uiExtension?.power_off_icon, data.Tile);
                powerOffImage.Show();
            }
            else
            {
                powerOffImage.Hide();
            }
        }

        /// <summary>
        /// OnFocused.
        /// </summary>
        /// <param name="tile">focused tile data.</param>
        /// <param name="ttsMode">The mode(watch list/profile/etc).</param>
        /// <param name="groupCount">The tile count of this group. If the count is 0, this parameter will not be read.</param>
        /// <param name="groupTile">The this group. If the groupTile is null, this parameter will not be read.</param>
        /// /// <param name="buttonText">The this button text. If the buttonText is null or empty, this parameter will not be read.</param>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            base.OnFocused(tile, ttsMode, groupCount, groupTile, buttonText);
        }

        /// <summary>
        /// OnUnfocused.
        /// </summary>
        /// <param name="tile">unfocused tile data.</param>
        /// <param name="selected">selected.</param>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // A selected tile keeps the selected background. The base is then told it is not
            // selected, so its own selected handling does not run.
            if(selected)
            { 
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_S, null);
            }
            base.OnUnfocused(tile, false);
        }

        /// <summary>
        /// Only the no-subtitle case moves the title. Otherwise the title keeps its current
        /// position.
        /// </summary>
        protected override void UpdateTitlePosition(bool noSubtitle)
        {
            if(noSubtitle)
            {
                title.Position = TitleSinglelinePosition;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void DisposeItem()
        { 
            DisposeAndErase(ref checkImage);
            DisposeAndErase(ref powerOffImage);
            base.DisposeItem();
        }

        /// <summary>
        /// GetMenuWidth.
        /// </summary>
        /// <returns>Tuple of view gap and width limit of this group menu.</returns>
        public static Tuple<int, int> GetMenuWidth()
        {
            // The new Size2D from GetFocusedSize is disposed here; its width is read before that.
            using (Size2D size = GetFocusedSize())
            {
                int width = size.Width;
                // With a focused width of 312, this gives a gap of 280 (312 x 0.9 truncated) and a
                // limit of 312.
                return new Tuple<int, int>((int)(width * 0.90f), width);
            }
        }

        /// <summary>
        /// GetUnfocusedSize.
        /// </summary>
        /// <returns>Unfocused size.</returns>
        public static Size2D GetUnfocusedSize()
        {
            return UnfocusedSize;
        }

        /// <summary>
        /// GetFocusedSize.
        /// </summary>
        /// <returns>Focused size.</returns>
        public static Size2D GetFocusedSize()
        {
            // Truncates to whole pixels, so the width is 228 x 1.37 = 312.36, giving 312.
            return new Size2D((int)(UnfocusedSize.Width * FocusScaleRatio), (int)(UnfocusedSize.Height * FocusScaleRatio));
        }

        /// <summary>
        /// GetSelectedSize.
        /// </summary>
        /// <returns>Selected size.</returns>
        public static Size2D GetSelectedSize()
        {
            return new Size2D((int)(UnfocusedSize.Width * AcceleratorIconView.SelectedScaleRatio), (int)(UnfocusedSize.Height * AcceleratorIconView.SelectedScaleRatio));
        }

        internal override View GetRemindView()
        {
            return base.GetRemindView();
        }
    }
}
