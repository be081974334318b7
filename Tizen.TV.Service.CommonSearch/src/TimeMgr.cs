using System;
using Tizen.TV.Service.CommonSearch;

namespace Tizen.TV.Service.CommonSearch
{
    internal static class TimeMgr
    {
        public static long GetCurUtcTimestamp()
        {
            long GetUTCTimestamp = 0;
            var dt1970 = new DateTime(1970, 1, 1);
            DateTime curTime = DateTime.Now;
            // The difference is taken from DateTime.Now, so the count follows the device's local
            // clock reading.
            GetUTCTimestamp = (long)(curTime - dt1970).TotalMilliseconds;
            return GetUTCTimestamp;
        }

        public static string GetTimeOffset()
        {
            string tempTime = "";
            DateTimeOffset curTime = DateTimeOffset.Now;

            TimeSpan offSet = curTime.Offset;
            int hour = offSet.Hours;
            int minute = offSet.Minutes;

            // Either part may carry the sign. An offset of -00:30 has Hours 0 and Minutes -30, and
            // it still gets a minus.
            if (hour < 0 || minute < 0)
            {
                tempTime += "-";
            }
            else
            {
                tempTime += "+";
            }

            hour = Math.Abs(hour);
            minute = Math.Abs(minute);

            if (hour < 10)
            {
                tempTime += "0";
            }
            tempTime += hour;

            if (minute < 10)
            {
                tempTime += "0";
            }
            // Each part is padded to two digits, so +05:30 gives "+0530" and -03:00 gives "-0300".
            tempTime += minute;

            return tempTime;
        }

        public static string GetCurUtcTimeStr(string format)
        {
            DateTime date = DateTime.UtcNow;
            return GetTimeStr(date, format);
        }

        public static string GetCurLocalTimeStr(string format)
        {
            DateTime date = DateTime.Now;
            return GetTimeStr(date, format);
        }

        public static string ConvertUTCTimeToLocalStr(long timestamp, string format)
        {
            var dt1970 = new DateTime(1970, 1, 1);
            // The timestamp is added to 1970-01-01 as it is, and no offset is applied before
            // formatting.
            DateTime date = dt1970.AddMilliseconds(timestamp);
            return GetTimeStr(date, format);
        }

        public static long ConvertStringToUTCTime(string strTime)
        {
            long returnValue = 0;
            // Only a 20-character string is parsed, and null, empty or any other length returns 0.
            // Fields are read by fixed position: year 0-3, month 5-6, day 8-9, hour 11-12, minute
            // 14-15 and second 17-18. The characters between them are not checked. Non-digit text
            // in a field makes int.Parse throw, and this method does not catch it.
            if (string.IsNullOrEmpty(strTime) || (strTime.Length != 20))
            {
                SearchLogger.Log("strTime error");
                return returnValue;
            }
            else
            {
                int year = int.Parse(strTime.Substring(0, 4));
                int month = int.Parse(strTime.Substring(5, 2));
                int day = int.Parse(strTime.Substring(8, 2));
                int hour = int.Parse(strTime.Substring(11, 2));
                int minute = int.Parse(strTime.Substring(14, 2));
                int second = int.Parse(strTime.Substring(17, 2));

                var date = new DateTime(year, month, day, hour, minute, second);

                DateTimeOffset curTime = DateTimeOffset.Now;
                TimeSpan offSet = curTime.Offset;
                // The current local offset is added, not subtracted: at +09:00 that is
                // (9*60+0)*60*1000 = 32,400,000 ms.
                double offSetTime = (double)(offSet.Hours * 60 + offSet.Minutes) * 60 * 1000;
                date = date.AddMilliseconds(offSetTime);

                var dt1970 = new DateTime(1970, 1, 1);
                returnValue = (long)(date - dt1970).TotalMilliseconds;
                return returnValue;
            }
        }

        private static string GetTimeStr(DateTime date, string format)
        {
            string timeStr = "";

            string[] Day_array_js = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
            string[] Day_array_small_js = { "sun", "mon", "tue", "wed", "thu", "fri", "sat" };
            string[] Month_array_js = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

            string[] daynight_array_js = { "am", "pm" };
            string[] daynight_array_capital_js = { "AM", "PM" };

            int year = date.Year;
            int month = date.Month;
            int day = date.Day;
            DayOfWeek week = date.DayOfWeek;
            int hour = date.Hour;
            int minute = date.Minute;
            int second = date.Second;

            // Tokens are replaced in this fixed order across the whole string, every occurrence at
            // once, and any token not listed stays in the text unchanged.
            timeStr = format.Replace("%Y", year.ToString());
            timeStr = timeStr.Replace("%m", (month < 10) ? ("0" + month.ToString()) : (month.ToString()));
            timeStr = timeStr.Replace("%d", (day < 10) ? ("0" + day.ToString()) : (day.ToString()));

            // Maps 0 to 12 and 13-23 to 1-11 and leaves 1-12 alone, so 12 stays 12 and 15 becomes
            // 03 after padding.
            int twelve_hour = (hour > 12) ? (hour - 12) : (hour == 0) ? 12 : (hour);
            timeStr = timeStr.Replace("%I", (twelve_hour < 10) ? ("0" + twelve_hour.ToString()) : (twelve_hour.ToString()));
            timeStr = timeStr.Replace("%p", (hour < 12) ? (daynight_array_js[0]) : (hour >= 24) ? (daynight_array_js[0]) : (daynight_array_js[1]));

            timeStr = timeStr.Replace("%H", (hour < 10) ? ("0" + hour.ToString()) : (hour.ToString()));
            timeStr = timeStr.Replace("%M", (minute < 10) ? ("0" + minute.ToString()) : (minute.ToString()));
            timeStr = timeStr.Replace("%S", (second < 10) ? ("0" + second.ToString()) : (second.ToString()));

            timeStr = timeStr.Replace("%a", Day_array_small_js[(int)week]);

            // %F takes the first pattern of the current culture's 'f' format, which is a long date
            // with a short time.
            timeStr = timeStr.Replace("%F", date.GetDateTimeFormats('f')[0].ToString());

            return timeStr;
        }

        public static String GetCurUtcTimeMillisecond()
        {
            // Uses local time, for example 14:03:09.045.
            return DateTime.Now.ToString("HH:mm:ss.fff");
        }
    }
}
