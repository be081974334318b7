/*
 * Adds a single-line title to the web-app launcher tile and places it in remindView, where it
 * starts 63 from the left and is vertically centred. BindData copies the element's title into it.
 * The title scrolls while the tile has focus and after a move finishes, and scrolling stops when
 * focus leaves.
 */
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ImageTitleLauncherView : WebAppLauncherView
    {
        private static readonly int TitleX = 63;
        private static readonly int RightPaddingX = 10;

        private TextLabel title;

        public ImageTitleLauncherView(LauncherView launcherView)
            : base(launcherView)
        {
            // The label's width follows its parent minus 63 + 10; for example, a 245-wide parent
            // gives the title 172, so the text ends 10 before the right edge.
            title = new TextLabel()
            {
                PositionX = TitleX,
                PositionY = 0,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                SizeModeFactor = new Vector3(-TitleX - RightPaddingX, 0, 0),
            };
            title.TextColor = Color.White;
            title.FontFamily = GUIDef.FONT_FAMILY_QUAVILOR_ONE_UI_600;
            title.PointSize = GUIDef.FONT_SIZE_26;
            
            remindView.Add(title);
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            title.Text = data.CurrentElement.Title;
        }
        /// <summary>
        /// The base class handles focus first, without the buttonText argument, and then the title
        /// starts scrolling.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile, null);
            title.StartAutoScroll();
        }
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            title.StopAutoScroll();
        }

        /// <summary>
        /// The title is released before the base class disposes its own elements.
        /// </summary>
        public override void DisposeItem()
        {
            DisposeAndErase(ref title);
            base.DisposeItem();
        }

        internal override void FinishMove()
        {
            base.FinishMove();
            title.StartAutoScroll();
        }
    }
}
