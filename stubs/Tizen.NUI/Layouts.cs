// Stands in for the TV platform: the UI toolkit's layouts. They keep their settings; views keep the sizes and
// positions they are given (nothing is measured).
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class LayoutItem : IDisposable
    {
        public Extents Margin { get; set; } = new Extents(0, 0, 0, 0);

        public void RequestLayout()
        {
        }

        public void Dispose()
        {
        }
    }

    public class LinearLayout : LayoutItem
    {
        public enum Orientation
        {
            Horizontal,
            Vertical,
        }

        public enum Alignment
        {
            Begin = 0,
            End = 1,
            CenterHorizontal = 2,
            Top = 3,
            Bottom = 4,
            Center = 6,
        }

        public Orientation LinearOrientation { get; set; } = Orientation.Horizontal;

        public Alignment LinearAlignment { get; set; } = Alignment.Top;

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;
    }
}
