/*
 * A placeholder tile with no content of its own; each size query returns the same 1x250, so focus
 * or selection never changes the space it occupies.
 */
using Tizen.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class EmptyTileView : TileView
    {
        public EmptyTileView()
            : base()
        {
        }

        public static Size2D GetUnfocusedSize()
        {
            return new Size2D(1, 250);
        }

        public static Size2D GetFocusedSize()
        {
            return new Size2D(1, 250);
        }

        public static Size2D GetSelectedSize()
        {
            return new Size2D(1, 250);
        }
    }
}
