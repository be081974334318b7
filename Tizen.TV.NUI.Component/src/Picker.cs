/*
 * Builds a three-field date or time picker from SpinControl children laid out left to right, with
 * a background image behind them and slash images between fields. The constructor splits the
 * DateTime into field values, and then InitDateSpin or InitTimeSpin creates the spins and maps
 * each field to a position in spins through the *Index fields. An index left at -1 marks a field
 * the format lacks, and the matching property then throws. Left and Right keys move focusIndex
 * across the spins, and other keys go to the focused spin. Selecting the last spin, or pressing
 * Back while a spin has focus, calls Finish, which copies each spin's value back into the fields
 * before PickerEvent is raised.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The picker owns every child it adds (background, slashes, spins) and disposes them itself on
    /// explicit disposal.
    /// </summary>
    public class Picker : Control
    {
        /// <summary>
        /// Field values shared by the properties, Finish and the spin setup; hour is kept in
        /// 12-hour form (1 to 12) and pmam holds a TimeType value.
        /// </summary>
        private int month;
        private int day;
        private int year;
        private int pmam;
        private int hour;
        private int minute;

        /// <summary>
        /// Position in spins of the field that has or last had focus, kept within 0 to 2 by OnKey
        /// and the state handlers.
        /// </summary>
        private int focusIndex;

        private Format pickerFormat;

        /// <summary>
        /// When the style lookup yields nothing, the constructor returns before building any child,
        /// so spins stays empty.
        /// </summary>
        private Attributes pickerAttr;

        /// <summary>
        /// Backing delegate for PickerEvent; it is null while nobody subscribes, so each place that
        /// raises it checks first.
        /// </summary>
        private EventHandler<PickerEventArgs> pickerEventCallBacks;

        /// <summary>
        /// Created on the first Show and reused by later calls.
        /// </summary>
        private AnimationPlayer appearAnimationPlayer;

        private ImageView bgImage = null;
        
        /// <summary>
        /// The date layout adds two slashes and the time layout adds one.
        /// </summary>
        private List<ImageView> slashes = new List<ImageView>();
        /// <summary>
        /// Filled in screen order, so spins[i] is the i-th field from the left, which is what the
        /// index fields refer to.
        /// </summary>
        private List<SpinControl> spins = new List<SpinControl>();

        /// <summary>
        /// Each format sets three of these six indices to 0, 1 and 2; the other three stay -1, and
        /// the matching properties throw InvalidOperationException.
        /// </summary>
        private int monthIndex = -1;
        private int dayIndex = -1;
        private int yearIndex = -1;
        private int pmIndex = -1;
        private int hourIndex = -1;
        private int minuteIndex= -1;

        /// <summary>
        /// Builds the picker from the attributes registered for the named style.
        /// </summary>
        public Picker(string style, DateTime time, Format format) : base(style)
        {
            pickerAttr = StyleSet.GetAttribute(style, null, false, EnlargeType.TextOnly) as Attributes;
            if (pickerAttr == null)
            {
                return;
            }
            CreateBgImage();
            year = time.Year;
            month = time.Month;
            day = time.Day;
            // Hours from 12 up become PM with 12 subtracted; for example 15 becomes PM 3. Other
            // hours are marked AM. Hours 0 and 12 are shown as 12.
            if (time.Hour >= 12)
            {
                pmam = (int)TimeType.PM;
                hour = time.Hour == 12 ? 12 : time.Hour - 12;
            }
            else
            {
                pmam = (int)TimeType.AM;
                hour = time.Hour == 0 ? 12 : time.Hour;
            }
            minute = time.Minute;
            pickerFormat = format;
            // Any other format value builds no spins, so every index stays -1 and every field
            // property throws.
            switch (format)
            {
                case Format.YearMonthDay:
                case Format.DayMonthYear:
                case Format.MonthDayYear:
                {
                    InitDateSpin();
                    break;
                }
                case Format.PmHourMinute:
                case Format.HourMinutePm:
                {
                    InitTimeSpin();
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Works on a clone of attr, so later changes to the caller's object do not reach the
        /// picker.
        /// </summary>
        public Picker(Attributes attr, DateTime time, Format format) : base(attr)
        {
            if (attr == null)
            {
                return;
            }
            pickerAttr = attr.Clone() as Attributes;
            CreateBgImage();
            year = time.Year;
            month = time.Month;
            day = time.Day;
            // Same 12-hour split as the style-based constructor.
            if (time.Hour >= 12)
            {
                pmam = (int)TimeType.PM;
                hour = time.Hour == 12 ? 12 : time.Hour - 12;
            }
            else
            {
                pmam = (int)TimeType.AM;
                hour = time.Hour == 0 ? 12 : time.Hour;
            }
            minute = time.Minute;
            pickerFormat = format;
            // With no default branch, an unknown format builds no spins and leaves every index at
            // -1.
            switch (format)
            {
                case Format.YearMonthDay:
                case Format.DayMonthYear:
                case Format.MonthDayYear:
                {
                    InitDateSpin();
                    break;
                }
                case Format.PmHourMinute:
                case Format.HourMinutePm:
                {
                    InitTimeSpin();
                    break;
                }
            }
        }

        /// <summary>
        /// Setting the year also recomputes the day spin's maximum, because February's length
        /// depends on the year; this assumes dayIndex is set, which holds for every date format.
        /// </summary>
        public int Year
        {
            get
            {
                if (yearIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support get year");
                }
                return year;
            }
            set
            {
                if (yearIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support set year");
                }
                else
                {
                    // The field must be stored before GetValidDay, which reads year and month from
                    // the fields and not from the spins.
                    year = value;
                    spins[yearIndex].CurrentValue = value;
                    int nMaxDay = GetValidDay();
                    spins[dayIndex].MaxValue = nMaxDay;
                    // A day past the new month's end is reset to 1 rather than clamped; for
                    // example, 29 February 2024 with the year set to 2023 gives a maximum of 28,
                    // so the day becomes 1.
                    if (day > nMaxDay)
                    {
                        spins[dayIndex].CurrentValue = 1;
                        day = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Like Year, this narrows the day spin; for example, 31 March with the month set to 4
        /// gives a maximum of 30 and resets the day to 1.
        /// </summary>
        public int Month
        {
            get
            {
                if (monthIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support get month");
                }
                return month;
            }
            set
            {
                if (monthIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support set month");
                }
                else
                {
                    month = value;
                    spins[monthIndex].CurrentValue = value;
                    int nMaxDay = GetValidDay();
                    spins[dayIndex].MaxValue = nMaxDay;
                    if (day > nMaxDay)
                    {
                        spins[dayIndex].CurrentValue = 1;
                        day = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Only the field and the spin are updated; unlike Year and Month, this does not recompute
        /// the day spin's maximum.
        /// </summary>
        public int Day
        {
            get
            {
                if (dayIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support get day");
                }
                return day;
            }
            set
            {
                if(dayIndex == -1)
                {
                    throw new InvalidOperationException("Time Format not support set day");
                }
                else
                {
                    day = value;
                    spins[dayIndex].CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The value is a TimeType number (0 for AM, 1 for PM), which the meridiem spin also uses
        /// as its index into StringArray.
        /// </summary>
        public int PmAm
        {
            get
            {
                if (pmIndex == -1)
                {
                    throw new InvalidOperationException("Date Format not support get pmam");
                }
                return pmam;
            }
            set
            {
                if(pmIndex == -1)
                {
                    throw new InvalidOperationException("Date Format not support set pmam");
                }
                else
                {
                    pmam = value;
                    spins[pmIndex].CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// Kept in 12-hour form, matching the hour spin's 1 to 12 range; together with PmAm it
        /// gives the time of day.
        /// </summary>
        public int Hour
        {
            get
            {
                if(hourIndex == -1)
                {
                    throw new InvalidOperationException("Date Format not support get hour");
                }
                return hour;
            }
            set
            {
                if(hourIndex == -1)
                {
                    throw new InvalidOperationException("Date Format not support set hour");
                }
                else
                {
                    hour = value;
                    spins[hourIndex].CurrentValue = value;
                }
            }
        }
        public int Minute
        {
            get
            {
                if(minuteIndex == -1)
                {
                    throw new InvalidOperationException("Date fomart not support get Minute");
                }
                return minute;
            }
            set
            {
                if(minuteIndex ==-1)
                {
                    throw new InvalidOperationException("Date fomart not support set Minute");
                }
                else
                {
                    minute = value;
                    spins[minuteIndex].CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// Explicit accessors forward to pickerEventCallBacks, which OnKey and the state handlers
        /// invoke.
        /// </summary>
        public event EventHandler<PickerEventArgs> PickerEvent {
            add
            {
                pickerEventCallBacks += value;
            }

            remove
            {
                pickerEventCallBacks -= value;
            }
        }

        /// <summary>
        /// Hands focus to the spin at focusIndex, so focus returns to the field used last instead
        /// of always the first.
        /// </summary>
        public override void OnFocusGained()
        {
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            FocusedControl = spins[focusIndex];
        }

        /// <summary>
        /// With FocusedControl cleared, OnKey's Back and default branches no longer act and the key
        /// is reported as not handled.
        /// </summary>
        public override void OnFocusLost()
        {
            FocusedControl = null;
        }

        /// <summary>
        /// Starts at the SCALE_APPEAR scale, then plays the appear motion, which animates from that
        /// starting state.
        /// </summary>
        public void Show()
        {
            global::System.Console.WriteLine("DatePicker shown");
            Scale = new Vector3(Constants.SCALE_APPEAR, Constants.SCALE_APPEAR, Constants.SCALE_APPEAR);
            if(appearAnimationPlayer == null)
            {
                appearAnimationPlayer = new AnimationPlayer(this, TVMotionType.Appear, AnimatorType.NUIAnimator);
            }
            appearAnimationPlayer.Play();
            base.Show();
        }

        /// <summary>
        /// Only non-Up key events are handled, so key releases always return false.
        /// </summary>
        public override bool OnKey(Key key)
        {
            if (Key.StateType.Up != key.State)
            {
                if ("Right" == key.KeyPressedName)
                {
                    // At the last field Right is still consumed (it returns true) but focus does
                    // not move; Left behaves the same way at the first field.
                    if (focusIndex < 2)
                    {
                        if (Format.DayMonthYear == pickerFormat
                            || Format.YearMonthDay == pickerFormat
                            || Format.MonthDayYear == pickerFormat)
                        {
                            // Commits all three date spins in year, month, day order before
                            // moving. For example, with spins showing 2023, 2 and 31 while the
                            // fields hold 2023, 3 and 31, setting Month to 2 drops the day to 1,
                            // and Day then reads 1 back from the spin.
                            Year = spins[yearIndex].CurrentValue.Value;
                            Month = spins[monthIndex].CurrentValue.Value;
                            Day = spins[dayIndex].CurrentValue.Value;
                        }
                        focusIndex = focusIndex + 1;
                        FocusedControl = spins[focusIndex];
                    }
                    return true;
                }
                else if ("Left" == key.KeyPressedName)
                {
                    if (focusIndex > 0)
                    {
                        if (Format.DayMonthYear == pickerFormat
                            || Format.YearMonthDay == pickerFormat
                            || Format.MonthDayYear == pickerFormat)
                        {
                            Year = spins[yearIndex].CurrentValue.Value;
                            Month = spins[monthIndex].CurrentValue.Value;
                            Day = spins[dayIndex].CurrentValue.Value;
                        }
                        focusIndex = focusIndex - 1;
                        FocusedControl = spins[focusIndex];
                    }
                    return true;
                }
                else if ("BackSpace" == key.KeyPressedName || "XF86Back" == key.KeyPressedName)
                {
                    if (FocusedControl)
                    {
                        Finish();
                        if (pickerEventCallBacks != null)
                        {
                            PickerEventArgs args = new PickerEventArgs();
                            args.PickerEventType = EventType.PickerReturned;
                            pickerEventCallBacks(this, args);
                        }
                        return true;
                    }
                }
                else
                {
                    // Any other key is forwarded to the focused spin, whose result decides whether
                    // the key counts as handled.
                    if (FocusedControl)
                    {
                        return FocusedControl.OnKey(key);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Children are removed and disposed only on explicit disposal, and the base class is
        /// called last in either case.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            global::System.Console.WriteLine ("Picker Dispose++++++++++++++disposed {0} type {1}", disposed, type);
            if (disposed == true)
                return;

            // Each child is removed from the picker before being disposed, and both lists are
            // cleared so the children are not reached again.
            if (type == DisposeTypes.Explicit) 
            {
                if (bgImage)
                {
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }
                foreach (ImageView slash in slashes)
                {
                    if (slash != null)
                    {
                        this.Remove(slash);
                        slash.Dispose();
                    }
                }
                slashes.Clear();

                foreach (SpinControl spin in spins)
                {
                    if (spin != null)
                    {
                        this.Remove(spin);
                        spin.Dispose();
                    }
                }
                spins.Clear();

                if (appearAnimationPlayer != null)
                {
                    // The animation is stopped with Cancel before it is cleared and disposed.
                    appearAnimationPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    appearAnimationPlayer.Clear();
                    appearAnimationPlayer.Dispose();
                    appearAnimationPlayer = null;
                }
            }

            base.Dispose(type);
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            global::System.Console.WriteLine("Picker on update Call ");
            Attributes rhs = attrs as Attributes;
            if (rhs == null)
            {
                return;
            }
            // A reference comparison: the same Attributes object that the picker already holds
            // means there is nothing to apply.
            if (rhs == pickerAttr)
            {
                return;
            }
            if (rhs.PickerBgAttr != null && pickerAttr.PickerBgAttr != rhs.PickerBgAttr)
            {
                global::System.Console.WriteLine("picker update bg");
            }
            if (rhs.SlashAttr != null && pickerAttr.SlashAttr != rhs.SlashAttr)
            {
                global::System.Console.WriteLine("picker update slashs");
            }

        }


        /// <summary>
        /// Style settings for the picker. The nullable margins and gap are read with a fallback of
        /// 0, while PickerBgAttr, SlashAttr and SpinSize are read without null checks wherever they
        /// are used.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public ImageAttributes PickerBgAttr;
            public ImageAttributes SlashAttr;
            public int? MarginX;
            public int? MarginY;
            public int? SpinGap;
            public Size SpinSize;
            public string[] StringArray;
            public SpinControl.Attributes SpinAttributes;

            public Attributes():base()
            {

            }

            /// <summary>
            /// Copy constructor: the image and spin attributes are cloned, the size and the string
            /// array are copied into new objects, and any member that is null in the source keeps
            /// its default.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs ==null)
                {
                    return;
                }

                if (attrs.PickerBgAttr != null)
                {
                    PickerBgAttr = attrs.PickerBgAttr.Clone() as ImageAttributes;
                }

                if (attrs.SlashAttr != null)
                {
                    SlashAttr = attrs.SlashAttr.Clone() as ImageAttributes;
                }

                if (attrs.MarginX != null)
                {
                    MarginX = attrs.MarginX;
                }

                if (attrs.MarginY != null)
                {
                    MarginY = attrs.MarginY;
                }

                if (attrs.SpinGap != null)
                {
                    SpinGap = attrs.SpinGap;
                }

                if (attrs.SpinSize != null)
                {
                    SpinSize = new Size(attrs.SpinSize.Width, attrs.SpinSize.Height, attrs.SpinSize.Depth);
                }

                if (attrs.StringArray != null)
                {
                    StringArray = new string[attrs.StringArray.Length];
                    // The copy has the source's length, so every string reference is copied into
                    // the new array.
                    Array.Copy(attrs.StringArray,StringArray, StringArray.Length);
                }

                if (attrs.SpinAttributes != null)
                {
                    SpinAttributes = attrs.SpinAttributes.Clone() as SpinControl.Attributes;
                 }

            }

            /// <summary>
            /// Uses the copy constructor so callers get an independent Attributes; the
            /// Picker(Attributes, ...) constructor relies on this.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Tells subscribers how the picker was confirmed: by selecting the last field
        /// (PickerClicked) or by pressing Back (PickerReturned).
        /// </summary>
        public class PickerEventArgs : EventArgs
        {
            public EventType PickerEventType;
        }

        public enum EventType
        {
            PickerClicked = 0,
            PickerReturned = 1
        }

        /// <summary>
        /// The meridiem spin's value, an index into StringArray.
        /// </summary>
        internal enum TimeType
        {
            AM = 0,
            PM = 1
        }

        /// <summary>
        /// Each name lists the fields from left to right; InitDateSpin and InitTimeSpin turn that
        /// order into the index fields.
        /// </summary>
        public enum Format
        {
            MonthDayYear = 0,
            DayMonthYear,
            YearMonthDay,
            PmHourMinute,
            HourMinutePm,
        }

        /// <summary>
        /// Requires pickerAttr and its PickerBgAttr to be set. Any earlier background is disposed
        /// before a new one is built from the size, border and resource URL and added as a child.
        /// </summary>
        private void CreateBgImage()
        {
            if (bgImage != null)
            {
                bgImage.Dispose();
                bgImage = null;
            }
            bgImage = new ImageView
            {
                Size = pickerAttr.PickerBgAttr.Size,
                Border = pickerAttr.PickerBgAttr.Border,
            };

            global::System.Console.WriteLine("pickerAttr.PickerBgAttr.ResourceURL " + pickerAttr.PickerBgAttr.ResourceURL);

            bgImage.ResourceUrl = pickerAttr.PickerBgAttr.ResourceURL;
            this.Add(bgImage);
        }

        /// <summary>
        /// Sets the three date indices from the format, then places three spins on one row. For
        /// example, with MarginX 10, spin width 100, SpinGap 5 and slash width 13, the spins start
        /// at x 10, 133 and 256, and the slashes sit at 115 and 238.
        /// </summary>
        private void InitDateSpin()
        {
            switch(pickerFormat)
            {
                case Format.DayMonthYear:
                {
                    dayIndex = 0;
                    monthIndex = 1;
                    yearIndex = 2;
                    break;
                }
                case Format.MonthDayYear:
                {
                    monthIndex = 0;
                    dayIndex = 1;
                    yearIndex = 2;
                    break;
                }
                case Format.YearMonthDay:
                {
                    yearIndex = 0;
                    monthIndex = 1;
                    dayIndex = 2;
                    break;
                }
            }
            global::System.Console.WriteLine("DatePicker initialize");
            float xPos = pickerAttr.MarginX??0;

            // Each pair of neighbouring spins is separated by a gap, a slash and another gap. The
            // slash image is always 13 by 84, but the advance uses SlashAttr.Size.Width.
            for (int i = 0; i < 3; i++)
            {
                SpinControl spin = new SpinControl(pickerAttr.SpinAttributes)
                {
                    PositionUsesPivotPoint = false,
                    PivotPoint = PivotPoint.Center,
                    Size = pickerAttr.SpinSize,
                };

                spin.Position = new Position(xPos,pickerAttr.MarginY??0, 0);
                Add(spin);
                spins.Add(spin);

                if (i < 2)
                {
                    xPos += pickerAttr.SpinSize.Width;
                    xPos += pickerAttr.SpinGap ?? 0;
                    ImageView slash = new ImageView
                    {
                        Size = new Size(13, 84, 0),
                    };                    

                    slash.Position = new Position(xPos, pickerAttr.MarginY ?? 0, 0);

                    slash.ResourceUrl = pickerAttr.SlashAttr.ResourceURL;

                    Add(slash);
                    slashes.Add(slash);
                    xPos += pickerAttr.SpinGap ?? 0;
                    xPos += pickerAttr.SlashAttr.Size.Width;
                }
            }

            // Spins are configured by role through the index fields, so the same code serves all
            // three date orders.
            SpinControl monthSpin = spins[monthIndex];
            monthSpin.SpinType = SpinControl.SpinTypes.Number;
            monthSpin.MinValue = 1;
            monthSpin.MaxValue = 12;
            monthSpin.CurrentValue = month;
            monthSpin.Step = 1;
            monthSpin.Focusable = true;
            monthSpin.StateEnable = true;
            monthSpin.AutoJumpEnable = true;
            monthSpin.StateChangedEvent += DateStateChangeEventHandler;
            monthSpin.TextFormat = "D2";

            SpinControl daySpin = spins[dayIndex];
            daySpin.SpinType = SpinControl.SpinTypes.Number;
            daySpin.MinValue = 1;
            // The day spin starts with a maximum of 31 whatever the month is; only the Year and
            // Month setters narrow it later.
            daySpin.MaxValue = 31;
            daySpin.CurrentValue = day;
            daySpin.Step = 1;
            daySpin.Focusable = true;
            daySpin.StateEnable = true;
            daySpin.AutoJumpEnable = true;
            daySpin.StateChangedEvent += DateStateChangeEventHandler;
            daySpin.TextFormat = "D2";

            SpinControl yearSpin = spins[yearIndex];
            yearSpin.SpinType = SpinControl.SpinTypes.Number;
            yearSpin.MinValue = 2000;
            yearSpin.MaxValue = 2099;
            yearSpin.CurrentValue = year;
            yearSpin.Step = 1;
            yearSpin.Focusable = true;
            yearSpin.StateEnable = true;
            yearSpin.StateChangedEvent += DateStateChangeEventHandler;
            yearSpin.TextFormat = "D4";

            // Focus starts on the leftmost field.
            focusIndex = 0;
        }

        /// <summary>
        /// Sets the three time indices from the format. The spins use the same spacing as the date
        /// layout, so time and date pickers built from the same attributes line up, but only one
        /// slash is added after the loop.
        /// </summary>
        private void InitTimeSpin()
        {
            global::System.Console.WriteLine("DatePicker initialize");

            switch(pickerFormat)
            {
                case Format.PmHourMinute:
                {
                    pmIndex = 0;
                    hourIndex = 1;
                    minuteIndex = 2;
                    break;
                }
                case Format.HourMinutePm:
                {
                    hourIndex = 0;
                    minuteIndex = 1;
                    pmIndex = 2;
                    break;
                }
            }

            float xPos = pickerAttr.MarginX??0;

            for (int i = 0; i < 3; i++)
            {
                SpinControl spin = new SpinControl(pickerAttr.SpinAttributes)
                {
                    PositionUsesPivotPoint = false,
                    PivotPoint = PivotPoint.Center,
                    Size = pickerAttr.SpinSize,
                };
                spin.Position = new Position(xPos,pickerAttr.MarginY??0, 0);
                Add(spin);
                spins.Add(spin);

                if (i < 2)
                {
                    // Same advance as the date layout (spin width, gap, slash width, gap), even
                    // though no slash is drawn here inside the loop.
                    xPos += pickerAttr.SpinSize.Width;
                    xPos += pickerAttr.SpinGap ?? 0;
                    xPos += pickerAttr.SpinGap ?? 0;
                    xPos += pickerAttr.SlashAttr.Size.Width;
                }
            }

            // The meridiem spin shows StringArray entries instead of numbers, and pmam (0 or 1)
            // selects the entry; no minimum or maximum is set for it.
            SpinControl meridiemSpin = spins[pmIndex];
            meridiemSpin.SpinType = SpinControl.SpinTypes.Text;
            meridiemSpin.TextArray = pickerAttr.StringArray;
            meridiemSpin.CurrentValue = pmam;
            meridiemSpin.Step = 1;
            meridiemSpin.Focusable = true;
            meridiemSpin.StateEnable = true;
            meridiemSpin.StateChangedEvent += TimeStateChangeEventHandler;

            SpinControl hourSpin = spins[hourIndex];
            hourSpin.SpinType = SpinControl.SpinTypes.Number;
            hourSpin.MinValue = 1;
            hourSpin.MaxValue = 12;
            hourSpin.CurrentValue = hour;
            hourSpin.Step = 1;
            hourSpin.Focusable = true;
            hourSpin.StateEnable = true;
            hourSpin.AutoJumpEnable = true;
            hourSpin.StateChangedEvent += TimeStateChangeEventHandler;
            hourSpin.TextFormat = "D2";

            SpinControl minuteSpin = spins[minuteIndex];
            minuteSpin.SpinType = SpinControl.SpinTypes.Number;
            minuteSpin.MinValue = 0;
            minuteSpin.MaxValue = 59;
            minuteSpin.CurrentValue = minute;
            minuteSpin.Step = 1;
            minuteSpin.Focusable = true;
            minuteSpin.StateEnable = true;
            minuteSpin.StateChangedEvent += TimeStateChangeEventHandler;
            minuteSpin.TextFormat = "D2";


            // Places the single slash between the hour and minute spins. With MarginX 10, width
            // 100, gap 5 and slash 13, HourMinutePm puts it at 115, after the first spin, and
            // PmHourMinute puts it at 238, after the second spin.
            xPos = pickerAttr.MarginX??0;
            xPos += pickerAttr.SpinSize.Width;
            xPos += pickerAttr.SpinGap?? 0;
            if (pickerFormat == Format.PmHourMinute)
            {
                xPos += pickerAttr.SpinGap ?? 0;
                xPos += pickerAttr.SlashAttr.Size.Width;
                xPos += pickerAttr.SpinSize.Width;
                xPos += pickerAttr.SpinGap ?? 0;
            }

            ImageView slash = new ImageView { 
                Size = new Size(13, 84, 0),
            };
            slash.Position = new Position(xPos, pickerAttr.MarginY ?? 0, 0);
            slash.ResourceUrl = pickerAttr.SlashAttr.ResourceURL;

            Add(slash);
            slashes.Add(slash);
            
            focusIndex = 0;
        }

        /// <summary>
        /// Calls VerifyData on the focused spin before any value is read, then copies each field
        /// the format has from its spin through the properties.
        /// </summary>
        private void Finish()
        {
            spins[focusIndex].VerifyData();
            // Year and month go before day, because their setters may reset the day spin to 1
            // before Day reads it back.
            if (yearIndex != -1)
            {
                Year = spins[yearIndex].CurrentValue.Value;
            }
            if (monthIndex != -1)
            {
                Month = spins[monthIndex].CurrentValue.Value;
            }
            if (dayIndex != -1)
            {
                Day = spins[dayIndex].CurrentValue.Value;
            }
            if (pmIndex != -1)
            {
                PmAm = spins[pmIndex].CurrentValue.Value;
            }
            if (hourIndex != -1)
            {
                Hour = spins[hourIndex].CurrentValue.Value;
            }
            if (minuteIndex != -1)
            {
                Minute = spins[minuteIndex].CurrentValue.Value;
            }
        }

        /// <summary>
        /// In a date picker, selecting the last field confirms the choice. Selecting another field
        /// commits that value and moves focus to the next field.
        /// </summary>
        private void DateStateChangeEventHandler(object o, Button.StatesChangeEventArgs e)
        {
            if (e.CurrentState == Button.States.Selected && o == spins[2])
            {
                Finish();
                if (pickerEventCallBacks != null)
                {
                    PickerEventArgs args = new PickerEventArgs();
                    args.PickerEventType = EventType.PickerClicked;
                    pickerEventCallBacks(this, args);
                }
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[yearIndex])
            {
                Year = spins[yearIndex].CurrentValue.Value;
                focusIndex = yearIndex + 1;
                FocusedControl = spins[focusIndex];
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[monthIndex])
            {
                Month = spins[monthIndex].CurrentValue.Value;
                focusIndex = monthIndex + 1;
                FocusedControl = spins[focusIndex];
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[dayIndex])
            {
                Day = spins[dayIndex].CurrentValue.Value;
                focusIndex = dayIndex + 1;
                FocusedControl = spins[focusIndex];
            }
        }

        /// <summary>
        /// Each field moves focus to the next one, and the last field confirms. focusIndex follows
        /// the focused field.
        /// </summary>
        private void TimeStateChangeEventHandler(object o, Button.StatesChangeEventArgs e)
        {
            // The index < 2 checks keep the pm and minute branches from catching the last field,
            // so it reaches the Finish branch below. The hour is never last in either time format,
            // so its branch needs no check. Time values are copied only in Finish.
            if (e.CurrentState == Button.States.Selected && o == spins[pmIndex] && pmIndex < 2)
            {
                focusIndex = pmIndex + 1;
                FocusedControl = spins[focusIndex];
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[hourIndex])
            {
                focusIndex = hourIndex + 1;
                FocusedControl = spins[focusIndex];
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[minuteIndex] && minuteIndex < 2)
            {
                focusIndex = minuteIndex + 1;
                FocusedControl = spins[focusIndex];
            }
            else if (e.CurrentState == Button.States.Selected && o == spins[2])
            {
                Finish();
                if (pickerEventCallBacks != null)
                {
                    PickerEventArgs args = new PickerEventArgs();
                    args.PickerEventType = EventType.PickerClicked;
                    pickerEventCallBacks(this, args);
                }
            }
        }

        /// <summary>
        /// Uses the stored year and month fields; for example, February gives 29 in 2024 and 28 in
        /// 2023. DateTime.DaysInMonth throws ArgumentOutOfRangeException for a month outside 1 to
        /// 12.
        /// </summary>
        private int GetValidDay()
        {
            int days = DateTime.DaysInMonth(year, month);
            global::System.Console.WriteLine("GetValidDay year {0} month {1} has {2} days " ,year, month, days);
            return days;
        }
    }
}
