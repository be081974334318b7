/*
 * DateTimeInfo is a control that shows a date or time in one centred text label and lets callers
 * pick the source, the format and the text styling. Styling comes from two layers: the control's
 * Attributes, merged in through OnUpdate, and per-instance overrides set through the TextAttrs
 * property. ApplyAttributes resolves these property by property, with an override winning over the
 * attributes value. Each setter for Style, Type, DateTime or TextAttrs, and each attributes
 * update, ends by calling UpdateDateTime. The label must exist first, because the apply and
 * override paths return early while it is null.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.System;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// All DateTimeInfoAttributes enumerations/>
    /// </summary>
    public partial class DateTimeInfo : Control
    {
        /// <summary>
        /// All DateTimeInfoAttributes enumerations/>
        /// </summary>
        public enum DataStyle
        {
            ///<summary>
            /// dataStyle is Current.
            /// </summary>
            Current,
            ///<summary>
            /// dataStyle is UTC.
            /// </summary>
            Utc,
            ///<summary>
            /// dataStyle is Local.
            /// </summary>
            Local,
            ///<summary>
            /// dataStyle is Customed.
            /// </summary>
            Customed,
        }
        ///<summary>
        /// All DateTimeInfo Customizable types enumerations/>
        ///</summary>
        public enum FormatType
        {
            ///<summary>
            /// Like this "05/20/2019".
            /// </summary>
            YearMonthDay,
            ///<summary>
            /// Like this "05/20 Mon.".
            /// </summary>
            MonthDayWeekday,
            ///<summary>
            /// Like this "04:05 AM".
            /// </summary>
            HourMinAMPM,
            ///<summary>
            /// Like this "05/20/2019;04:05 AM".
            /// </summary>
            YearMonthDayHourMinAPPM,
            ///<summary>
            /// Like this "05/20 Mon. 04:05 AM".
            /// </summary>
            MonthDayWeekdayHourMinAMPM,
            ///<summary>
            /// Like this "05/20".
            /// </summary>
            MonthDay,
            ///<summary>
            /// Like this "05/20 04:05 AM".
            /// </summary>
            MonthDayHourMinAMPM,
        }
        /// <summary>
        /// DateTimeInfoAttributes
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// attributes for DateTimeInfo
            /// </summary>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// Default Constructor
            /// </summary>
            public Attributes()
            {
            }

            /// <summary>
            /// Constructor with DateTimeInfo.Attributes
            /// </summary>
            public Attributes(DateTimeInfo.Attributes attrs) : base(attrs)
            {
                // The base copy constructor runs first, so a null attrs still leaves this object
                // usable with TextAttrs left null.
                TNLog.I("Constructor with attrs");
                /// If attrs is null, set default value
                if (attrs == null)
                {
                    return;
                }
                // TextAttrs is cloned rather than shared, so later edits to the source do not
                // reach this copy; the result of Clone comes through "as", so anything that is not
                // a TextAttributes becomes null.
                if (attrs.TextAttrs != null)
                {
                    if (TextAttrs == null)
                    {
                        TextAttrs = new TextAttributes();
                    }
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
            }

            /// <summary>
            /// Clone Attributes
            /// </summary>
            public override Control.Attributes Clone()
            {
                TNLog.I("Clone Attributes");

                // Clone goes through the copy constructor, so the copy gets its own cloned
                // TextAttrs.
                return new DateTimeInfo.Attributes(this);
            }
        }

        /// <summary>
        /// Builds an instance through the parameterless path, where attrs defaults to null.
        /// </summary>
        private static DateTimeInfo CreateInstance()
        {
            TNLog.I("static CreateInstance");
            return new DateTimeInfo();
        }

        /// <summary>
        /// Attributes-level styling, merged by UpdateAttributes and used for each property that has
        /// no per-instance override in textAttrs.
        /// </summary>
        private Attributes attributes = null;
        /// <summary>
        /// The single label that shows the formatted value; it is created in Initialize and
        /// released in Dispose.
        /// </summary>
        private TextLabel text = null;

        /// <summary>
        /// Holds the value set through DateTime; until then it keeps DateTime's default value.
        /// </summary>
        private DateTime customedDateTime = new DateTime();
        private DataStyle dataStyle = DataStyle.Current;
        private FormatType dataType = FormatType.YearMonthDay;
        /// <summary>
        /// Per-instance overrides from the TextAttrs setter; it stays null until the first non-null
        /// set after the label exists.
        /// </summary>
        private TextAttributes textAttrs = null;

        /// <summary>
        /// Constructor with style name
        /// </summary>
        /// <param name="style">style name</param>
        public DateTimeInfo(string style) : base(style, "DateTimeInfo")
        {
            TNLog.I("Constructor, style = " + style);
            // Keeps any attributes object already present and otherwise supplies an empty one, so
            // later code can read attributes.TextAttrs without a null check on attributes itself.
            if (attributes == null)
            {
                attributes = new Attributes();
            }
            // Initialize must come after the attributes check so the label exists before any apply
            // or override path runs.
            Initialize();
        }

        /// <summary>
        /// Constructor with DateTimeInfo.Attributes
        /// </summary>
        public DateTimeInfo(DateTimeInfo.Attributes attrs = null) : base(attrs, "DateTimeInfo")
        {
            TNLog.I("Constructor with attrs");
            // The attrs argument goes only to the base constructor; this field starts as a fresh
            // empty Attributes unless one was already set.
            if (attributes == null)
            {
                attributes = new Attributes();
            }
            Initialize();
        }

        /// <summary>
        /// DataStyle, details please see <see cref="DataStyle"/>
        /// </summary>
        public DataStyle Style
        {
            get
            {
                return dataStyle;
            }
            set
            {
                // No equality check is made, so assigning the current value still triggers
                // UpdateDateTime.
                dataStyle = value;
                TNLog.I("dataStyle = " + dataStyle);
                UpdateDateTime();
            }
        }

        /// <summary>
        /// FormatType, details please see <see cref="FormatType"/>
        /// </summary>
        public FormatType Type
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
                TNLog.I("dataType = " + dataType);
                UpdateDateTime();
            }
        }

        /// <summary>
        /// Gets/Sets DateTime
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return customedDateTime;
            }
            set
            {
                // This value is stored whatever Style is; only UpdateDateTime decides whether it
                // is shown.
                customedDateTime = value;
                TNLog.I("dateTime = " + customedDateTime);
                UpdateDateTime();
            }
        }

        /// <summary>
        /// TextAttribute of DateTimeInfo, it can be get or set, details please see <see cref="TextAttributes"/>
        /// </summary>
        public TextAttributes TextAttrs
        {
            get
            {
                // Returns the live override object when one exists, otherwise the attributes-level
                // object, which may be null; changes made to the returned object are not applied
                // to the label until ApplyAttributes runs again.
                if (textAttrs != null)
                {
                    return textAttrs;
                }
                else
                {
                    return attributes.TextAttrs;
                }
            }
            set
            {
                TNLog.I("set TextAttributes");
                // A null value is ignored, so existing overrides cannot be cleared through this
                // setter.
                if (value == null)
                {
                    TNLog.I("value is null, return");
                    return;
                }
                UpdateTextAttributes(value);
            }
        }

        /// @cond PRIVATE
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against a second dispose, since text and the base state are already released
            // by then.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                // The label is detached from this control before being disposed, and text is set
                // to null so later apply or override calls return early instead of using a
                // disposed label.
                if (text != null)
                {
                    /// Release your own managed resources here.
                    /// You should release all of your own disposable objects here.
                    Remove(text);
                    text.Dispose();
                    text = null;
                }
            }
            // The base dispose runs for both explicit and implicit disposal, after any explicit
            // cleanup of the label.
            base.Dispose(type);
        }
        /// @endcond

        /// @cond PRIVATE
        /// <summary>
        /// Invoked when DateTimeInfo.Attributes changed
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("receive OnUpdate callback");
            // This local hides the attributes field; UpdateAttributes takes it as the source and
            // merges it into the field.
            Attributes attributes;
            // Attributes of any other type are ignored, so no merge, apply or redraw happens for
            // them.
            if ((attributes = attrs as Attributes) != null)
            {
                // The order matters: the merge must finish before ApplyAttributes reads the field,
                // and the text is refreshed last.
                UpdateAttributes(attributes);
                ApplyAttributes();
                UpdateDateTime();
            }
        }

        /// <summary>
        /// Invoked when DateTimeInfo is being initialized
        /// </summary>
        private void Initialize()
        {
            TNLog.I("create components");
            // Natural-size resize policies make the label fit its text, and the centre pivot and
            // parent origin keep it centred in the control whatever its width.
            text = new TextLabel
            {
                WidthResizePolicy = ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                MatchSystemLanguageDirection = true,
            };
            Add(text);
        }

        /// <summary>
        /// Update attributes
        /// </summary>
        private void UpdateAttributes(DateTimeInfo.Attributes attrs)
        {
            // A null argument leaves the stored attributes unchanged.
            if (attrs == null)
            {
                return;
            }
            TNLog.I("Update attributes");

            /// If new attributes is null, do not update
            if (attrs.TextAttrs != null)
            {
                if (attributes.TextAttrs == null)
                {
                    attributes.TextAttrs = new TextAttributes();
                }

                if (attrs.TextAttrs.FontFamily != null)
                {
                    attributes.TextAttrs.FontFamily = attrs.TextAttrs.FontFamily;
                }
                if (attrs.TextAttrs.PointSize.HasValue)
                {
                    attributes.TextAttrs.PointSize = attrs.TextAttrs.PointSize;
                }
                if (attrs.TextAttrs.TextColor != null)
                {
                    attributes.TextAttrs.TextColor = attrs.TextAttrs.TextColor;
                }
                if (attrs.TextAttrs.BackgroundColor != null)
                {
                    attributes.TextAttrs.BackgroundColor = attrs.TextAttrs.BackgroundColor;
                }
            }
        }
 
        /// <summary>
        /// Apply attributes
        /// </summary>
        private void ApplyAttributes()
        {
            // Before Initialize or after explicit dispose there is no label, so nothing is
            // applied.
            if (text == null)
            {
                return;
            }
            TNLog.I("Apply Text attributes");

            // These flags record which properties the per-instance overrides already set, so the
            // attributes pass below skips them.
            bool hasDataFontFamily = false;
            bool hasDataPointSize = false;
            bool hasDataTextColor = false;
            bool hasDataBackgroundColor = false;

            /// Apply TextAttributes
            if (textAttrs != null)
            {
                if (textAttrs.FontFamily != null)
                {
                    hasDataFontFamily = true;
                    string fontFamily = textAttrs.FontFamily;
                    TNLog.I("textAttrs.FontFamily = " + fontFamily);
                    text.FontFamily = fontFamily;
                }
                if (textAttrs.PointSize.HasValue)
                {
                    hasDataPointSize = true;
                    float pointSize = textAttrs.PointSize.Value;
                    TNLog.I("textAttrs.PointSize = " + pointSize);
                    text.PointSize = pointSize;
                }
                if (textAttrs.TextColor != null)
                {
                    hasDataTextColor = true;
                    // The colour is copied into a new Color, so the label does not hold the same
                    // instance as the override.
                    float r = textAttrs.TextColor.R;
                    float g = textAttrs.TextColor.G;
                    float b = textAttrs.TextColor.B;
                    float a = textAttrs.TextColor.A;
                    TNLog.I("textAttrs.TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                    text.TextColor = new Color(r, g, b, a);
                }
                if (textAttrs.BackgroundColor != null)
                {
                    hasDataBackgroundColor = true;
                    float r = textAttrs.BackgroundColor.R;
                    float g = textAttrs.BackgroundColor.G;
                    float b = textAttrs.BackgroundColor.B;
                    float a = textAttrs.BackgroundColor.A;
                    TNLog.I("textAttrs.BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                    text.BackgroundColor = new Color(r, g, b, a);
                }
            }
            /// Apply attributes TextAttributes
            if (attributes.TextAttrs != null)
            {
                // Each attributes-level value applies only where no override exists; for example,
                // with an override TextColor and attributes holding TextColor and PointSize, the
                // label gets the override colour and the attributes point size.
                if (!hasDataFontFamily && (attributes.TextAttrs.FontFamily != null))
                {
                    string fontFamily = attributes.TextAttrs.FontFamily;
                    TNLog.I("attributes.TextAttrs.FontFamily = " + fontFamily);
                    text.FontFamily = fontFamily;
                }
                if (!hasDataPointSize && (attributes.TextAttrs.PointSize.HasValue))
                {
                    float pointSize = attributes.TextAttrs.PointSize.Value;
                    TNLog.I("PointSize = " + pointSize);
                    text.PointSize = pointSize;
                }
                if (!hasDataTextColor && (attributes.TextAttrs.TextColor != null))
                {
                    float r = attributes.TextAttrs.TextColor.R;
                    float g = attributes.TextAttrs.TextColor.G;
                    float b = attributes.TextAttrs.TextColor.B;
                    float a = attributes.TextAttrs.TextColor.A;
                    TNLog.I("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                    text.TextColor = new Color(r, g, b, a);
                }
                // Properties that neither layer sets are left as the label already has them rather
                // than reset.
                if (!hasDataBackgroundColor && (attributes.TextAttrs.BackgroundColor != null))
                {
                    float r = attributes.TextAttrs.BackgroundColor.R;
                    float g = attributes.TextAttrs.BackgroundColor.G;
                    float b = attributes.TextAttrs.BackgroundColor.B;
                    float a = attributes.TextAttrs.BackgroundColor.A;
                    TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                    text.BackgroundColor = new Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Update TextAttributes(user call TextAttrs to trigger)
        /// </summary>
        private void UpdateTextAttributes(TextAttributes attrs)
        {
            /// If text is null, do not update
            if (text == null)
            {
                // When the label does not exist the overrides are dropped and textAttrs is not
                // created.
                return;
            }

            if (textAttrs == null)
            {
                textAttrs = new TextAttributes();
            }
            // Overrides merge one property at a time, so setting only PointSize keeps any earlier
            // FontFamily or colours.
            if (attrs.FontFamily != null)
            {
                string fontFamily = attrs.FontFamily;
                TNLog.I("fontFamily = " + fontFamily);
                textAttrs.FontFamily = fontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                float pointSize = attrs.PointSize.Value;
                TNLog.I("pointSize = " + pointSize);
                textAttrs.PointSize = pointSize;
            }
            if (attrs.TextColor != null)
            {
                TNLog.I("textColor, r = " + attrs.TextColor.R + ", g = " + attrs.TextColor.G + ", b = " + attrs.TextColor.B + ", a = " + attrs.TextColor.A);
                // The colour object is stored by reference; ApplyAttributes later copies its
                // components into a new Color for the label.
                textAttrs.TextColor = attrs.TextColor;
            }
            if (attrs.BackgroundColor != null)
            {
                TNLog.I("backgroundColor, r = " + attrs.BackgroundColor.R + ", g = " + attrs.BackgroundColor.G + ", b = " + attrs.BackgroundColor.B + ", a = " + attrs.BackgroundColor.A);
                textAttrs.BackgroundColor = attrs.BackgroundColor;
            }
            /// Apply attributes
            ApplyAttributes();
            /// Do work about updating DateTimeInfo
            UpdateDateTime();
        }

        /// @endcond
    }
}
