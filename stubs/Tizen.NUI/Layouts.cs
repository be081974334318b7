// Stands in for the TV platform: the UI toolkit's layouts. They keep their settings; views keep the sizes and
// positions they are given (nothing is measured).
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class LayoutItem : IDisposable
    {
        public View Owner { get; internal set; }

        public Extents Padding { get; set; } = new Extents(0, 0, 0, 0);

        public Extents Margin { get; set; } = new Extents(0, 0, 0, 0);

        public bool LayoutWithTransition { get; set; }

        public bool SetPositionByLayout { get; set; } = true;

        public void RequestLayout()
        {
        }

        public void Dispose()
        {
        }
    }

    public class LayoutGroup : LayoutItem
    {
    }

    public class AbsoluteLayout : LayoutGroup
    {
    }

    public class LinearLayout : LayoutGroup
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
            CenterVertical = 5,
            Center = 6,
        }

        public Orientation LinearOrientation { get; set; } = Orientation.Horizontal;

        public Alignment LinearAlignment { get; set; } = Alignment.Top;

        public Size2D CellPadding { get; set; } = new Size2D(0, 0);

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;
    }

    public class GridLayout : LayoutGroup
    {
        public enum Orientation
        {
            Horizontal,
            Vertical,
        }

        public int Columns { get; set; } = 1;

        public int Rows { get; set; } = 1;

        public float ColumnSpacing { get; set; }

        public float RowSpacing { get; set; }

        public Orientation GridOrientation { get; set; }
    }

    public class FlexLayout : LayoutGroup
    {
        public enum FlexDirection
        {
            Column,
            ColumnReverse,
            Row,
            RowReverse,
        }

        public enum FlexJustification
        {
            FlexStart,
            Center,
            FlexEnd,
            SpaceBetween,
            SpaceAround,
            SpaceEvenly,
        }

        public enum FlexWrapType
        {
            NoWrap,
            Wrap,
        }

        public enum AlignmentType
        {
            Auto,
            FlexStart,
            Center,
            FlexEnd,
            Stretch,
        }

        public FlexDirection Direction { get; set; }

        public FlexJustification Justification { get; set; }

        public FlexWrapType WrapType { get; set; }

        public AlignmentType Alignment { get; set; }

        public AlignmentType ItemsAlignment { get; set; }
    }
}
