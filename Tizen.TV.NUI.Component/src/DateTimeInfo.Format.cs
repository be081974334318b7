using System;
using System.Globalization;

namespace Tizen.TV.NUI
{
    public partial class DateTimeInfo : Control
    {
        /// <summary>
        /// Shows the time the Style names (now, now in UTC, now in local time, or the DateTime
        /// given) in the Type's format.
        /// </summary>
        private void UpdateDateTime()
        {
            if (text == null)
            {
                return;
            }

            DateTime time;
            switch (dataStyle)
            {
                case DataStyle.Utc:
                    time = DateTime.UtcNow;
                    break;
                case DataStyle.Local:
                    time = DateTime.Now.ToLocalTime();
                    break;
                case DataStyle.Customed:
                    time = customedDateTime;
                    break;
                default:
                    time = DateTime.Now;
                    break;
            }

            text.Text = FormatDateTime(time, dataType);
            TNLog.I("dateTime text = " + text.Text);
        }

        /// <summary>
        /// The date and time in the format, in the current culture's names.
        /// </summary>
        internal static string FormatDateTime(DateTime time, FormatType type)
        {
            string pattern;
            switch (type)
            {
                case FormatType.MonthDayWeekday:
                    pattern = "MMM d ddd";
                    break;
                case FormatType.HourMinAMPM:
                    pattern = "h:mm tt";
                    break;
                case FormatType.YearMonthDayHourMinAPPM:
                    pattern = "yyyy/MM/dd h:mm tt";
                    break;
                case FormatType.MonthDayWeekdayHourMinAMPM:
                    pattern = "MMM d ddd h:mm tt";
                    break;
                case FormatType.MonthDay:
                    pattern = "MMM d";
                    break;
                case FormatType.MonthDayHourMinAMPM:
                    pattern = "MMM d h:mm tt";
                    break;
                default:
                    pattern = "yyyy/MM/dd";
                    break;
            }
            return time.ToString(pattern, CultureInfo.CurrentCulture);
        }
    }
}
