namespace Tizen.TV.NUI
{
    /// <summary>
    /// This class attribute of text view.<br />
    /// This is inheritance ViewAttributes class, with the text, its font and its scrolling.<br />
    /// </summary>
    public class TextAttributes : ViewAttributes
    {
        /// <summary>
        /// Specifies the text shown.
        /// </summary>
        public string Text;
        /// <summary>
        /// Specifies the font family of the text.
        /// </summary>
        public string FontFamily;
        /// <summary>
        /// Specifies the point size of the text.
        /// </summary>
        public float? PointSize;
        /// <summary>
        /// Specifies the color of the text.
        /// </summary>
        public Tizen.NUI.Color TextColor;
        public Tizen.NUI.HorizontalAlignment? HorizontalAlignment;
        public Tizen.NUI.VerticalAlignment? VerticalAlignment;
        public Tizen.NUI.Color OutstrokeColor;
        public int? OutstrokeThickness;
        public bool? MultiLine;
        public bool? EnableAutoScroll;
        public Tizen.NUI.AutoScrollStopMode? AutoScrollStopMode;
        public int? AutoScrollSpeed;
        public int? AutoScrollLoopCount;
        public float? AutoScrollLoopDelay;
        public float? AutoScrollGap;

        public TextAttributes() { }

        /// <summary>
        /// Deep copy, like the base: each NUI value is rebuilt.
        /// </summary>
        public TextAttributes(TextAttributes attrs) : base(attrs)
        {
            if (attrs is null)
            {
                return;
            }

            this.Text = attrs.Text;
            this.FontFamily = attrs.FontFamily;
            this.PointSize = attrs.PointSize;
            if (attrs.TextColor != null)
            {
                this.TextColor = new Tizen.NUI.Color(attrs.TextColor.R, attrs.TextColor.G, attrs.TextColor.B, attrs.TextColor.A);
            }
            this.HorizontalAlignment = attrs.HorizontalAlignment;
            this.VerticalAlignment = attrs.VerticalAlignment;
            if (attrs.OutstrokeColor != null)
            {
                this.OutstrokeColor = new Tizen.NUI.Color(attrs.OutstrokeColor.R, attrs.OutstrokeColor.G, attrs.OutstrokeColor.B, attrs.OutstrokeColor.A);
            }
            this.OutstrokeThickness = attrs.OutstrokeThickness;
            this.MultiLine = attrs.MultiLine;
            this.EnableAutoScroll = attrs.EnableAutoScroll;
            this.AutoScrollStopMode = attrs.AutoScrollStopMode;
            this.AutoScrollSpeed = attrs.AutoScrollSpeed;
            this.AutoScrollLoopCount = attrs.AutoScrollLoopCount;
            this.AutoScrollLoopDelay = attrs.AutoScrollLoopDelay;
            this.AutoScrollGap = attrs.AutoScrollGap;
        }

        /// <summary>
        /// Create instance coping is passed.
        /// </summary>
        /// <returns> The copied instance. </returns>
        public override ViewAttributes Clone()
        {
            return new TextAttributes(this);
        }
    }
}
