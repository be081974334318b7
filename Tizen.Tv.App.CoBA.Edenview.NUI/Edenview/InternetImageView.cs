using System;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.Tv.App.CoBA.Edenview.NUI;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Edenview
{
    /// <summary>
    /// Menu tile whose normal, focused and selected sizes derive from one fixed base width and the
    /// shared accelerator height and ratios.
    /// </summary>
    internal class InternetImageView : AdvancedImageView
    {
        // Wide type. Folder Item
        private static readonly int INTERNET_ACCELERATOR_FOCUSED_WIDTH = 444;

        /// <summary>
        /// Returns (selected width, focused width). The first item is named unselectedWidth but
        /// comes from GetSelectedSize.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth()
        {
            Size2D size1 = GetSelectedSize();
            Size2D size2 = GetFocusedSize();
            int unselectedWidth = size1.Width;
            int focusedWidth = size2.Width;
            // Both sizes are native-backed Size2D objects, so they are disposed once their widths
            // have been copied into ints.
            size1.Dispose();
            size1 = null;
            size2.Dispose();
            size2 = null;
            return new Tuple<int, int>(unselectedWidth, focusedWidth);
        }

        public static Size2D GetUnfocusedSize()
        {
            // HEIGHT is not changable. WIDTH only change by selected, not focused.
            // Rule : ALL items deside width from the widest item. Not restrection it Menu widget level.
            int height = AcceleratorImageView.UnfocusedHeight;
            // Every item uses this one base width so the tiles in the menu line up.
            int width = INTERNET_ACCELERATOR_FOCUSED_WIDTH;

            return new Size2D(width, height);
        }
        
        public static Size2D GetFocusedSize()
        {
            // HEIGHT is not changable. WIDTH only change by selected, not focused.
            // Rule : ALL items deside width from the widest item. Not restrection it Menu widget level.
            int height = (int)(AcceleratorImageView.UnfocusedHeight * AcceleratorIndicatorView.FocusScaleRatio);
            // Both sides scale by the same ratio and are truncated to int. With a ratio of 1.1 the
            // width becomes 488, from 488.4.
            int width = (int)(INTERNET_ACCELERATOR_FOCUSED_WIDTH * AcceleratorIndicatorView.FocusScaleRatio);

            return new Size2D(width, height);
        }

        public static Size2D GetSelectedSize()
        {
            // HEIGHT is not changable. WIDTH only change by selected, not focused.
            // Rule : ALL items deside width including long item.
            Size2D size = GetUnfocusedSize();
            // Scales from the unfocused size, not the focused one. The temporary is disposed after
            // use because only the scaled copy is returned.
            Size2D result = new Size2D((int)(size.Width * AcceleratorImageView.SelectedScaleRatio),
                (int)(size.Height * AcceleratorImageView.SelectedScaleRatio));
            size.Dispose();
            size = null;
            return result;
        }
    }
}
