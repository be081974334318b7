using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /**
     * @brief This class shows nothing, but it reserves layout space.
     */
    internal class EmptyTileView : TileView
    {
        public static Size2D GetUnfocusedSize() => new Size2D(1, 250);
        public static Size2D GetFocusedSize() => new Size2D(1, 250);

        public static Size2D GetSelectedSize() => new Size2D(1, 250);
 
    }
}
