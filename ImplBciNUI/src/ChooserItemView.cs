/*
 * Lays out one chooser row: an 80×80 icon centred on the left, with a title above a subtitle to
 * its right, in an item 132 pixels tall. The constructor creates and places the three children
 * once, and UpdateItemView then fills them from UIData; the handler also calls UpdateItemView to
 * refill reused rows. The label width comes from measuring the text in a hidden probe label and is
 * capped at 386.
 */
using static Tizen.Tv.App.FirstScreen.Presentation.ChooserHandler;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

using Tizen.Tv.App.FirstScreen.Presentation.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    internal class ChooserItemView : View
    {
        /// <summary>
        /// Cap on label width; it is also the label part of the fixed item width.
        /// </summary>
        private static int maxLabelWidth = 386;

        private int IconX { get => 20; }
        /// <summary>
        /// Labels start at x=130: a 20 margin, the 80-wide icon and a 30 gap.
        /// </summary>
        private int LabelX { get => IconX + 80 + 30; }

        private int TitleH { get => 48; }
        private int SubtitleH { get => 40; }
        /// <summary>
        /// With a title height of 48 and a subtitle height of 40 in a 132 row, (132-48-40-1)/2 =
        /// 43/2 = 21 by integer division. The title's top therefore sits at y=21 and the subtitle's
        /// bottom sits 21 above the row's bottom edge, at 111.
        /// </summary>
        private int LabelY { get => (132 - TitleH - SubtitleH - 1) / 2; }

        TextLabel title = null;
        TextLabel subtitle = null;
        ImageView icon = null;

        internal ChooserItemView(UIData data)
        {
            title = new TextLabel();
            title.ParentOrigin = Position.ParentOriginTopLeft;
            title.PivotPoint = Position.PivotPointTopLeft;
            title.PositionUsesPivotPoint = true;
            title.PositionX = LabelX;
            title.PositionY = LabelY;
            TextLabelExtension.BindStyle(title, "R_BLACKTEXT_TITLE2");
            Add(title);
            subtitle = new TextLabel();
            subtitle.ParentOrigin = Position.ParentOriginBottomLeft;
            subtitle.PivotPoint = Position.PivotPointBottomLeft;
            subtitle.PositionUsesPivotPoint = true;
            subtitle.PositionX = LabelX;
            // Negative because the subtitle is anchored bottom-left, so this moves it up from the
            // bottom edge.
            subtitle.PositionY = -LabelY;
            TextLabelExtension.BindStyle(subtitle, "R_BLACKTEXT_BODY2");
            Add(subtitle);
            icon = new ImageView();
            icon.ParentOrigin = Position.ParentOriginCenterLeft;
            icon.PivotPoint = Position.PivotPointCenterLeft;
            icon.PositionUsesPivotPoint = true;
            icon.PositionX = IconX;
            Add(icon);
            UpdateItemView(data);
        }

        internal void UpdateItemView(UIData data)
        {
            ClearBackground();
            BackgroundImage = data.unfocused_bg_icon;
            icon.SetImage(data.focused_icon);
            icon.Size2D = new Size2D(80, 80);
            // Text measured wider than 386 is clamped, so a 450-pixel title gets 386; narrower
            // text keeps its measured width, so short labels get narrower boxes.
            int w = CalculateLabelWidth(data);
            if (w > maxLabelWidth)
            {
                w = maxLabelWidth;
            }
            // A null or empty title or subtitle becomes an empty string.
            title.Text = string.IsNullOrEmpty(data.title) ? string.Empty : data.title;
            title.SizeWidth = w;
            title.SizeHeight = TitleH;
            subtitle.Text = string.IsNullOrEmpty(data.subtitle) ? string.Empty : data.subtitle;
            subtitle.SizeWidth = w;
            subtitle.SizeHeight = SubtitleH;
        }

        private static int CalculateLabelWidth(UIData data)
        {
            int titleWidth = 0;
            int subtitleWidth = 0;

            // A throwaway label, made invisible with zero opacity, is added to the window's
            // default layer and sized to fit its text; each call creates and disposes one.
            TextLabel dummyTextLabel = new TextLabel();
            Window.Instance.GetDefaultLayer().Add(dummyTextLabel);
            dummyTextLabel.HeightResizePolicy = ResizePolicyType.FitToChildren;
            dummyTextLabel.WidthResizePolicy = ResizePolicyType.FitToChildren;
            dummyTextLabel.Opacity = 0;
            if (!string.IsNullOrEmpty(data.title))
            {
                dummyTextLabel.FontFamily = "QuavilorOneUI_600";
                dummyTextLabel.PointSize = GUIDef.FONT_SIZE_30;
                dummyTextLabel.Text = data.title;
                // The title is measured in the heavier font at FONT_SIZE_30 and the subtitle in
                // the lighter one at FONT_SIZE_24. The result is the wider of the two, or 0 when
                // both are empty.
                titleWidth = dummyTextLabel.NaturalSize2D.Width;
            }
            if (!string.IsNullOrEmpty(data.subtitle))
            {
                dummyTextLabel.FontFamily = "QuavilorOneUI_400";
                dummyTextLabel.PointSize = GUIDef.FONT_SIZE_24;
                dummyTextLabel.Text = data.subtitle;
                subtitleWidth = dummyTextLabel.NaturalSize2D.Width;
            }
            int max = (titleWidth > subtitleWidth) ? titleWidth : subtitleWidth;
            dummyTextLabel.Dispose();

            return max;
        }

        internal static int CalculateItemWidth(UIData data)
        {
            // data is not read, so every row is 536 wide: 20 + 80 icon + 30 + 386 label cap + 20.
            int result = 20 + 80 + 30 + maxLabelWidth + 20; //536
            return result;
        }
    }
}
