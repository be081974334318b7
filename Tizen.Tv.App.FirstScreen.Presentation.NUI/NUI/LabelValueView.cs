/*
 * Lays out one "label : value" row as a container view holding up to three text labels. The label
 * is anchored to the left edge and capped at 340 wide, the colon sits at x 340, and the value is
 * anchored to the right edge and capped at 290 wide. Each label is wrapped in a ReversableView
 * whose auto-reverse is switched off when the caller asks for fixed alignment. The style, font and
 * color setters push one value to all three labels, and Dispose releases the wrappers on explicit
 * disposal.
 */
using System;
using FTHLabel = Tizen.NUI.BaseComponents.TextLabel;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class LabelValueView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>
        /// Stays null when the label text is null or empty, because CreateLabel then builds
        /// nothing.
        /// </summary>
        private ReversableView<FTHLabel> label;
        private ReversableView<FTHLabel> colon;
        /// <summary>
        /// Stays null when the value text is null or empty, as in the space row built by
        /// USBDetailInfoView.
        /// </summary>
        private ReversableView<FTHLabel> value;

        /// <summary>
        /// The three Create calls each add their label to this view as a child, and the colon is
        /// always created even when both texts are empty.
        /// </summary>
        public LabelValueView(string strLabel, string strValue, bool isFixedAlignment)
        {
            CreateLabel(strLabel, isFixedAlignment);
            CreateColon(isFixedAlignment);
            CreateValue(strValue, isFixedAlignment);
        }

        /// <summary>
        /// Write-only switch; hiding the colon leaves its position unchanged, so the label and
        /// value keep their places.
        /// </summary>
        public bool IsShowColon
        {
            set
            {
                if (value)
                {
                    colon.Value.Show();
                }
                else
                {
                    colon.Value.Hide();
                }
            }
        }

        /// <summary>
        /// Applies one style name to all three labels, overriding the body style each Create method
        /// bound at construction.
        /// </summary>
        public void BindStyle(string style)
        {
            label.Value.BindStyle(style);
            colon.Value.BindStyle(style);
            value.Value.BindStyle(style);
        }

        public float PointSize
        {
            set
            {
                label.Value.PointSize = value;
                colon.Value.PointSize = value;
                this.value.Value.PointSize = value;
            }
        }

        public String FontFamily
        {
            set
            {
                label.Value.FontFamily = value;
                colon.Value.FontFamily = value;
                this.value.Value.FontFamily = value;
            }
        }

        public Tizen.NUI.Color TextColor
        {
            set
            {
                label.Value.TextColor = value;
                colon.Value.TextColor = value;
                this.value.Value.TextColor = value;
            }
        }

        /// <summary>
        /// Builds nothing for null or empty text, so the label field keeps its null value.
        /// </summary>
        private void CreateLabel(string text, bool isFixedAlignment)
        {
            if (text != null && text != String.Empty)
            {
                label = new ReversableView<FTHLabel>(new FTHLabel(text));
                label.Value.BindStyle("R_BLACKTEXT_BODY1");
                label.Value.PositionUsesPivotPoint = true;
                label.Value.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                label.Value.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                label.Value.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                // Clamps the width to the natural text width, capped at 340; for example, a
                // 420-wide text gets 340 and a 200-wide text keeps 200.
                label.Value.SizeWidth = label.Value.NaturalSize2D.Width > 340 ? 340 : label.Value.NaturalSize2D.Width;
                label.Value.PositionX = 0;
                label.Value.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
                label.Value.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                // A fixed-alignment row turns auto-reverse off, so this label stays on the left.
                label.EnableAutoReverse = !isFixedAlignment;
                Add(label.Value);
            }
        }

        private void CreateColon(bool isFixedAlignment)
        {
            colon = new ReversableView<FTHLabel>(new FTHLabel(":"));
            colon.Value.PositionUsesPivotPoint = true;
            colon.Value.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            colon.Value.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            colon.Value.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            colon.Value.WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
            // Places the colon at the label's maximum width, so it lines up across rows whatever
            // the label length.
            colon.Value.PositionX = 340;
            colon.Value.BindStyle("R_BLACKTEXT_BODY1");
            colon.Value.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            colon.Value.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            colon.EnableAutoReverse = !isFixedAlignment;
            Add(colon.Value);
        }

        private void CreateValue(string text, bool isFixedAlignment)
        {
            if (text != null && text != String.Empty)
            {
                value = new ReversableView<FTHLabel>(new FTHLabel(text));
                value.Value.BindStyle("R_BLACKTEXT_BODY1");
                value.Value.PositionUsesPivotPoint = true;
                // Anchoring the top-right corner to the parent's top-right with PositionX 0 makes
                // the value's right edge meet the row's right edge.
                value.Value.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
                value.Value.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
                value.Value.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                // Same clamp as the label but capped at 290; a 300-wide value text becomes 290,
                // and right alignment keeps it flush right.
                value.Value.SizeWidth = value.Value.NaturalSize2D.Width > 290 ? 290 : value.Value.NaturalSize2D.Width;
                value.Value.PositionX = 0;
                value.Value.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.End;
                value.Value.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                value.EnableAutoReverse = !isFixedAlignment;
                Add(value.Value);
            }
        }

        /// <summary>
        /// Child wrappers are released only on explicit disposal; the null checks cover labels that
        /// were never created for empty text, and base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                if (label != null)
                {
                    label.Dispose();
                    label = null;
                }
                if (colon != null)
                {
                    colon.Dispose();
                    colon = null;
                }
                if (value != null)
                {
                    value.Dispose();
                    value = null;
                }
            }

            base.Dispose(type);
        }
    }
}
