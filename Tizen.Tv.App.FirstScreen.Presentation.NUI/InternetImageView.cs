/*
 * Computes fixed sizes for the internet accelerator image from a 444-pixel width and the shared
 * accelerator height and scale ratios. GetMenuWidth returns the selected and focused widths,
 * disposing the temporary Size2D objects once their widths are read.
 */
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    internal class InternetImageView : AdvancedImageView
    {
        private static readonly int INTERNET_ACCELERATOR_FOCUSED_WIDTH = 444;

        public static System.Tuple<int, int> GetMenuWidth()
        {
            // Item1 is taken from the selected size, not the unfocused one; Item2 is the focused
            // width.
            Size2D unfocusedSize = GetSelectedSize();
            Size2D focusedSize = GetFocusedSize();
            int unFocusedWidth = unfocusedSize.Width;
            int focusedWidth = focusedSize.Width;

            unfocusedSize.Dispose();
            unfocusedSize = null;
            focusedSize.Dispose();
            focusedSize = null;

            return new System.Tuple<int, int>(unFocusedWidth, focusedWidth);
        }

        public static Size2D GetUnfocusedSize()
        {
            int height = AcceleratorImageView.UnfocusedHeight;
            int width = INTERNET_ACCELERATOR_FOCUSED_WIDTH;

            return new Size2D(width, height);
        }

        public static Size2D GetFocusedSize()
        {
            // Both dimensions are scaled and then truncated; with a ratio of 1.2 the width would
            // be 532 (532.8 cut down).
            int height = (int)(AcceleratorImageView.UnfocusedHeight * AcceleratorImageView.FocusScaleRatio);
            int width = (int)(INTERNET_ACCELERATOR_FOCUSED_WIDTH * AcceleratorImageView.FocusScaleRatio);

            return new Size2D(width, height);
        }

        public static Size2D GetSelectedSize()
        {
            Size2D unFocusedSize = GetUnfocusedSize();
            Size2D selectedSize = new Size2D(
                (int)(unFocusedSize.Width * AcceleratorImageView.SelectedScaleRatio),
                (int)(unFocusedSize.Height * AcceleratorImageView.SelectedScaleRatio)
            );
            // The intermediate size is disposed here; the caller owns the returned one.
            unFocusedSize.Dispose();
            unFocusedSize = null;

            return selectedSize;
        }

        public InternetImageView() : base()
        {
        }
    }
}
