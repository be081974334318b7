/*
 * An accelerator icon tile with a fixed unfocused width that is 20 wider when it is the last item,
 * a title moved to a single-line position when there is no subtitle, and a selected size equal to
 * its focused size, which is scaled up by FocusScaleRatio.
 */
using Tizen.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class FunctionIconView : AcceleratorIconView
    {
        private static readonly Size2D UnfocusedSize = new Size2D(
            238, UnfocusedHeight);

        private static readonly Size2D UnfocusedSizeIfLastItem = new Size2D(
            258, UnfocusedHeight);

        private static readonly Position TitleSinglelinePosition = new Position(
            0, 73, 0);

        public FunctionIconView() : base() { }

        public override void BindData(TileViewModel tile)
        {
            base.BindData(tile);
        }

        /// <summary>
        /// With a subtitle, the title keeps the position set by the base class.
        /// </summary>
        protected override void UpdateTitlePosition(bool noSubtitle)
        {
            if (noSubtitle)
            {
                title.Position = TitleSinglelinePosition;
            }
        }

        public static Size2D GetUnfocusedSize(bool isLastItem)
        {
            if (isLastItem)
            {
                return UnfocusedSizeIfLastItem;
            }
            return UnfocusedSize;
        }

        /// <summary>
        /// Scales both sides of the unfocused size by FocusScaleRatio; the int casts drop any
        /// fraction, so the result can be up to one smaller than the exact product.
        /// </summary>
        public static Size2D GetFocusedSize(bool isLastItem)
        {
            Size2D unfocused = FunctionIconView.GetUnfocusedSize(isLastItem);
            return new Size2D(
                (int)(unfocused.Width * FocusScaleRatio),
                (int)(unfocused.Height * FocusScaleRatio));
        }

        public static Size2D GetSelectedSize(bool isLastItem)
        {
            return FunctionIconView.GetFocusedSize(isLastItem);
        }
    }
}
