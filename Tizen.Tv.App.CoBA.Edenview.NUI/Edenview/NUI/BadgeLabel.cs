/*
 * Shows a non-negative number as digit images centered on a background image. SetNumber splits the
 * value into digits, resizes a pool of child views to match, loads one image per digit from a
 * format template and lays the row out. Each child's load event repeats the layout, because widths
 * are known only after the images load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Text;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;




namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class BadgeLabel : EdenImageView
    {
        private readonly string digitTemplate;

        private readonly List<EdenImageView> digitViews = new List<EdenImageView>();

        public BadgeLabel(string background, string digitTemplate)
        {
            SetImage(background, null);
            this.digitTemplate = digitTemplate;
        }

        public void SetNumber(int number)
        {
            var digits = new List<string>();
            // Digits come out least significant first, so 305 gives templates for 5, 0 and 3. Zero
            // or a negative number yields no digits, and every digit view is removed.
            while (number > 0)
            {
                digits.Add(string.Format(digitTemplate, number % 10));
                number /= 10;
            }

            SetDigitViewCount(digits.Count);
            for (var i = 0; i < digits.Count; i++)
            {
                digitViews[i].SetImage(digits[i], null);
            }

            RepositionViews();
        }

        private void RepositionViews()
        {
            var width = digitViews.Sum(v => v.NaturalSize2D.Width);
            var offset = 0;
            foreach (var v in digitViews)
            {
                offset += v.NaturalSize2D.Width;
                // Views are placed right to left from the centre. With widths 10 and 12 the total
                // is 22, so the units digit sits at 11 − 10 = 1 and the tens digit at 11 − 22 =
                // −11, and the row spans −11 to 11.
                v.PositionX = (float)width / 2 - offset;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            SetDigitViewCount(0);
            base.Dispose(type);
        }

        private void SetDigitViewCount(int digitCount)
        {
            while (digitViews.Count > digitCount)
            {
                var f = digitViews.Last();
                Remove(f);
                digitViews.RemoveAt(digitViews.Count - 1);
                f.ResourcesLoaded -= ImageOnResourcesLoaded;
                f.Dispose();
            }

            while (digitViews.Count < digitCount)
            {
                var v = new EdenImageView
                {
                    PivotPoint = Position.PivotPointCenterLeft,
                    ParentOrigin = Position.ParentOriginCenter,
                    PositionUsesPivotPoint = true
                };
                v.ResourcesLoaded += ImageOnResourcesLoaded;
                Add(v);
                digitViews.Add(v);
            }
        }

        private void ImageOnResourcesLoaded(object o, EventArgs eventArgs)
        {
            RepositionViews();
        }
    }
}
