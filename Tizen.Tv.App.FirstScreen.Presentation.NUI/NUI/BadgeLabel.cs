/*
 * Shows a non-negative integer as a row of digit images over a background image. SetNumber splits
 * the number into digits, grows or shrinks a pool of child digit views to match, sets each view's
 * image from the digit template and centers the row. The layout runs again whenever a digit image
 * finishes loading, because a view's width is only known then. Disposal removes and disposes the
 * digit views and detaches their load handlers before the base view is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class BadgeLabel : FSEdenImageView
    {
        /// <summary>
        /// Format string whose {0} slot receives one digit from 0 to 9.
        /// </summary>
        private readonly string digitTemplate;
        /// <summary>
        /// Child views ordered least significant digit first, so index 0 shows the units digit.
        /// </summary>
        private readonly List<FSEdenImageView> digitViews = new List<FSEdenImageView>();

        public BadgeLabel(string background, string digitTemplate)
        {
            // With a null tile, a background path that does not exist makes FixUrl throw here.
            SetImage(background, null);
            this.digitTemplate = digitTemplate;
        }

        public void SetNumber(int number)
        {
            var digitUrl = new List<string>();
            // Digits are collected lowest first, so 305 yields 5, 0, 3. Zero or a negative number
            // yields no digits, and every digit view is then removed.
            while (number > 0)
            {
                digitUrl.Add(string.Format(digitTemplate, number % 10));
                number = number / 10;
            }
            SetDigitViewCount(digitUrl.Count);
            for (int i = 0; i < digitUrl.Count; i++)
            {
                digitViews[i].SetImage(digitUrl[i], null);
            }
            RepositionViews();
        }

        private void RepositionViews()
        {
            // Views are placed right to left from the center. For 42 with two 10-wide digits, the
            // total is 20, the 2 view sits at X 0 and the 4 view at X -10, so the number spans -10
            // to 10. Halving truncates odd totals. Widths are 0 until images load, which is why
            // ImageOnResourcesLoaded reruns this.
            int alignWidth = digitViews.Sum(v => v.NaturalSize2D.Width);
            int currentWidth = 0;
            foreach (var digitView in digitViews)
            {
                currentWidth += digitView.NaturalSize2D.Width;
                digitView.PositionX = alignWidth / 2 - currentWidth;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // The children are removed and disposed before base disposal, while this view can
            // still detach them.
            SetDigitViewCount(0);
            base.Dispose(type);
        }

        /// <summary>
        /// Trims views from the end, or appends new ones whose left edge is anchored at the
        /// parent's center. The load handler is detached before disposal so the disposed view no
        /// longer triggers RepositionViews.
        /// </summary>
        private void SetDigitViewCount(int digitCount)
        {
            while (digitViews.Count > digitCount)
            {
                var popView = digitViews.Last();
                Remove(popView);
                digitViews.RemoveAt(digitViews.Count - 1);
                popView.ResourcesLoaded -= ImageOnResourcesLoaded;
                popView.Dispose();
            }
            while (digitViews.Count < digitCount)
            {
                var pushView = new FSEdenImageView();
                pushView.PivotPoint = Position.PivotPointCenterLeft;
                pushView.ParentOrigin = Position.ParentOriginCenter;
                pushView.PositionUsesPivotPoint = true;
                pushView.ResourcesLoaded += ImageOnResourcesLoaded;
                Add(pushView);
                digitViews.Add(pushView);
            }
        }

        private void ImageOnResourcesLoaded(object o, System.EventArgs eventArgs)
        {
            RepositionViews();
        }
    }
}
