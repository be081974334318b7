/*
 * Exposes platform time settings and time conversions. Every method and property accessor first
 * requires the platform privilege through PrivilegeUtil.IsAllowedStatic and throws
 * UnauthorizedAccessException when it is denied. Conversions build a TM from a DateTime using C
 * struct tm offsets (year minus 1900, zero-based month) and pass it to Interop.Internal. They then
 * undo those offsets on the returned struct before constructing a DateTime. Clock mode, time zone
 * and DST type are read and written through native getters and setters, and each setter turns a
 * false native result into InvalidOperationException. GetDateTimeString reads CurrentTimeRaw, so
 * it also fails whenever the raw time is zero.
 */
namespace Tizen.TV.Application.Utility
{
    using System;

    /// <summary>
    /// Time Util class
    /// </summary>
    public class TimeUtil
    {
        /// <summary>
        /// Privilege name checked at the start of every public method and accessor in this class.
        /// </summary>
        private const string platformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Struct for TM
        /// </summary>
        public struct TM
        {
            /// <summary>
            /// Field order follows C struct tm (sec, min, hour, mday, mon, year, wday, yday,
            /// isdst). The struct is passed to native calls by ref and by value, so its sequential
            /// layout is what they receive, and reordering fields would change that.
            /// </summary>
            public int Sec;
            public int Min;
            public int Hour;
            public int MDay;
            /// <summary>
            /// Zero-based month, 0 to 11, so January is 0.
            /// </summary>
            public int Mon;
            /// <summary>
            /// Years since 1900, so 2024 is stored as 124.
            /// </summary>
            public int Year;
            /// <summary>
            /// Filled from DayOfWeek cast to int, where Sunday is 0.
            /// </summary>
            public int WDay;
            /// <summary>
            /// Filled from DateTime.DayOfYear wherever a TM is built from a DateTime.
            /// </summary>
            public int YDay;
            /// <summary>
            /// 1 or 0, taken from DateTime.IsDaylightSavingTime on the input rather than from the
            /// native side.
            /// </summary>
            public int IsDst;
        };

        /// <summary>
        /// Convert utc to local time
        /// </summary>
        /// <param name="utcTime">utc date time</param>
        public static DateTime ConvertToLocalTime(DateTime utcTime)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            uint ret = 0;
            // Fields are copied from the input as they are, without regard to its DateTimeKind;
            // only the 1900 and zero-based-month offsets are applied.
            TM tm_form = new TM() {
                Hour = utcTime.Hour,
                Min = utcTime.Minute,
                Sec = utcTime.Second,
                IsDst = utcTime.IsDaylightSavingTime() ? 1 : 0,
                MDay = utcTime.Day,
                Mon = utcTime.Month-1,
                Year = utcTime.Year - 1900,
                WDay = (int)utcTime.DayOfWeek,
                YDay = utcTime.DayOfYear
            };

            // The TM is passed by ref to get an unsigned count, and that count is handed to
            // convert_to_localtime, which returns a fresh broken-down struct.
            ret = Interop.Internal.unsiged_timegm(ref tm_form);
            tm_form = Interop.Internal.convert_to_localtime(ret);
            // The returned struct is treated as using the same offsets, so Year 124 and Mon 0
            // become 2024 and 1 before the DateTime is built.
            tm_form.Year += 1900;
            tm_form.Mon += 1;

            Log.Info("timeutil", "year / month / day " + tm_form.Year.ToString() + " / " + tm_form.Mon.ToString() + " / " + tm_form.MDay.ToString());
            Log.Info("timeutil", "hour / minute / sec " + tm_form.Hour.ToString() + "/" + tm_form.Min.ToString() + "/" + tm_form.Sec.ToString());
            // Throws ArgumentOutOfRangeException if the native fields do not form a valid date;
            // the result has Kind Unspecified.
            return new DateTime(tm_form.Year, tm_form.Mon, tm_form.MDay, tm_form.Hour, tm_form.Min, tm_form.Sec);
        }

        /// <summary>
        /// Convert local time to utc
        /// </summary>
        /// <param name="localTime">local date time</param>
        public static DateTime ConvertToUtcTime(DateTime localTime)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            TM tm_form = new TM()
            {
                Hour = localTime.Hour,
                Min = localTime.Minute,
                Sec = localTime.Second,
                IsDst = localTime.IsDaylightSavingTime() ? 1 : 0,
                Year = localTime.Year - 1900,
                Mon = localTime.Month -1,
                MDay = localTime.Day,
                WDay = (int)localTime.DayOfWeek,
                YDay = localTime.DayOfYear
            };

            // This initial value is replaced by the native result on the next statement.
            TM result_tm = new TM();

            // Unlike ConvertToLocalTime, the TM is passed by value and the converted struct comes
            // straight back, with no intermediate count.
            result_tm = Interop.Internal.convert_to_utctime(tm_form);
            // Undoes the 1900 and zero-based-month offsets, as in ConvertToLocalTime.
            result_tm.Year += 1900;
            result_tm.Mon += 1;

            Log.Info("timeutil", "year / month / day " + result_tm.Year.ToString() + " / " + result_tm.Mon.ToString() + " / " + result_tm.MDay.ToString());
            Log.Info("timeutil", "hour / minute / sec " + tm_form.Hour.ToString() + "/" + tm_form.Min.ToString() + "/" + tm_form.Sec.ToString());

            return new DateTime(result_tm.Year, result_tm.Mon, result_tm.MDay, result_tm.Hour, result_tm.Min, result_tm.Sec);
        }

        /// <summary>
        /// Set Manual Time
        /// </summary>
        /// <param name="hour">The hour that manual timer set</param>
        /// <param name="min">The miniute that manual timer set</param>
        /// <param name="sec">The second that manual timer set</param>
        public static void SetManualTime(int hour, int min, int sec)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            // Arguments are passed unvalidated; a false result becomes InvalidOperationException,
            // so callers see either success or an exception.
            bool result = Interop.Internal.set_manual_time(hour, min, sec);
            if (!result)
            {
                throw new InvalidOperationException("manual time set fail");
            }
        }

        /// <summary>
        /// Set Manual Date
        /// </summary>
        /// <param name="year">The year that manual timer set</param>
        /// <param name="month">The month that manual timer set</param>
        /// <param name="day">The day that manual timer set</param>
        public static void SetManualDate(int year, int month, int day)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            // Year, month and day are passed unchanged, with no 1900 or zero-based offset applied
            // here, unlike the TM conversions.
            bool result = Interop.Internal.set_manual_date(year, month, day);
            if (!result)
            {
                throw new InvalidOperationException("manual date set fail");
            }
        }

        /// <summary>
        /// DateTime String Format Type
        /// </summary>
        public enum TimeStringFormatType
        {
            /// <summary>
            /// Cast to int and sent as the format selector to get_date_time_string, so declaration
            /// order sets each value, starting at YearMonthDay = 0.
            /// </summary>
            YearMonthDay,
            MonthDayWeekday,
            HourMinAMPM,
            YearMonthDayHourMinAPPM,
            MonthDayWeekdayHourMinAMPM,
            MonthDay,
            Weekday,
            HourMin,
        };
        /// <summary>
        /// timezone type
        /// </summary>
        public enum TimeZoneType
        {
            /// <summary>
            /// Passed to and returned from native time-zone calls, so the order fixes the numbers:
            /// NewFoundLand = 0 through Seoul = 8, and Max = 9.
            /// </summary>
            NewFoundLand,
            Atlantic,
            Estern,
            Central,
            Mountain,
            Pacific,
            Alaska,
            Hawaii,
            Seoul,
            Max
        };

        /// <summary>
        /// clock mode type
        /// </summary>
        public enum ClockModeType
        {
            /// <summary>
            /// Exchanged with native clock-mode calls: Auto = 0, Manual = 1, Max = 2.
            /// </summary>
            Auto,
            Manual,
            Max
        }

        /// <summary>
        /// Set DST Type
        /// </summary>
        public enum DSTType
        {
            /// <summary>
            /// Exchanged with native DST calls: Invalid = 0, Off = 1, On = 2, Auto = 3.
            /// </summary>
            Invalid,
            Off,
            On,
            Auto
        }

        /// <summary>
        /// Get Datetime String
        /// </summary>
        /// <param name="formatType">how to print datetime</param>
        /// <param name="fullFormat">is full format?(weekday, month)</param>
        public static string GetDateTimeString(TimeStringFormatType formatType,bool fullFormat = false)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            // CurrentTimeRaw repeats the privilege check and throws "time was not set" when the
            // native raw time is 0, so this call can fail before any formatting happens.
            string currentTime = Interop.Internal.get_date_time_string(CurrentTimeRaw, (int)formatType, fullFormat);
            // A null or empty native string is logged and turned into InvalidOperationException
            // instead of being returned.
            if (string.IsNullOrEmpty(currentTime))
            {
                Log.Info("timeutil","time string is null or empty");
                throw new InvalidOperationException("time string is null or empty");
            }
            return currentTime;
        }

        /// <summary>
        /// Convert time to datetime string
        /// </summary>
        /// <param name="time">time</param>
        /// <param name="formatType">how to print datetime</param>
        /// <param name="fullFormat">is full format?(weekday, month)</param>
        public static string ConvertToDateTimeString(DateTime time, TimeStringFormatType formatType, bool fullFormat = false)
        {
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            uint timetick=0;
            TM tm_form = new TM()
            {
                Hour = time.Hour,
                Min = time.Minute,
                Sec = time.Second,
                IsDst = time.IsDaylightSavingTime() ? 1 : 0,
                MDay = time.Day,
                Mon = time.Month-1,
                Year = time.Year - 1900,
                WDay = (int)time.DayOfWeek,
                YDay = time.DayOfYear
            };

            // Produces the same kind of uint count that GetDateTimeString gets from
            // CurrentTimeRaw, so both methods feed the same native formatter.
            timetick = Interop.Internal.unsiged_timegm(ref tm_form);

            string currentTime = Interop.Internal.get_date_time_string(timetick, (int)formatType, fullFormat);
            if (string.IsNullOrEmpty(currentTime))
            {
                Log.Info("timeutil", "time string is null or empty");
                throw new InvalidOperationException("time string is null or empty");
            }
            return currentTime;
        }

        /// <summary>
        /// Get Current Time
        /// </summary>
        public static DateTime CurrentTime
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                int result;
                int year;
                int month;
                int day;
                int hour;
                int min;
                int sec;
                // The native call fills six out values, and a negative result means the time is
                // unavailable. The month is used directly as 1-based here, unlike in the TM paths.
                result= Interop.Internal.get_current_time(out year, out month, out day, out hour, out min, out sec);
                if (result < 0)
                {
                    throw new InvalidOperationException("time was not set");
                }
                // Throws ArgumentOutOfRangeException if the native values do not form a valid
                // date.
                return new DateTime(year, month, day, hour, min, sec);
            }
        }

        /// <summary>
        /// Get Current time raw
        /// </summary>
        public static uint CurrentTimeRaw
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                uint time = 0;
                time = Interop.Internal.get_current_time_raw();
                // Zero is treated as "not set", so a raw value of exactly 0 is never returned.
                if (time == 0)
                {
                    throw new InvalidOperationException("time was not set");
                }
                return time;
            }
        }

        /// <summary>
        /// Get Time Offset via timeclock
        /// </summary>
        public static int TimeOffset
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // The native offset is returned unchanged; no unit conversion or sign handling
                // happens here.
                return Interop.Internal.get_time_offset();
            }
        }

        /// <summary>
        /// Get/Set Clock Mode
        /// </summary>
        public static ClockModeType ClockMode
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // The native value is returned as the enum with no check that it is a declared
                // member.
                return Interop.Internal.get_clock_mode();
            }
            set
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // A false native result becomes InvalidOperationException, so the setter returns
                // only on success.
                bool result = Interop.Internal.set_clock_mode(value);
                if (!result)
                {
                    throw new InvalidOperationException("set clock mode fail");
                }
            }
        }

        /// <summary>
        /// Get/Set TimeZone
        /// </summary>
        public static TimeZoneType TimeZone
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Returned without checking that the native value lies between NewFoundLand and
                // Max.
                return Interop.Internal.get_time_zone();
            }
            set
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // A false native result becomes InvalidOperationException.
                bool result = Interop.Internal.set_time_zone(value);
                if (!result)
                {
                    throw new InvalidOperationException("set time zone fail");
                }
            }
        }

        /// <summary>
        /// Get/Set DST Type 
        /// </summary>
        public static DSTType DstType
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Returned as reported by native code; Invalid is one of the values it can
                // represent.
                return Interop.Internal.get_dst_type();
            }
            set
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // A false native result becomes InvalidOperationException.
                bool result = Interop.Internal.set_dst_type(value);
                if (!result)
                {
                    throw new InvalidOperationException("set dst type fail");
                }
            }
        }

        /// <summary>
        /// Check is 24hour time fromat support
        /// </summary>
        public static bool Support24Hour
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Read-only; it is queried from native code on every access and not cached.
                return Interop.Internal.flag_24hour_support();
            }
        }

        /// <summary>
        /// Check is timezon set support
        /// </summary>
        public static bool SupportTimeZone
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Read-only; it is queried from native code on every access and not cached.
                return Interop.Internal.flag_time_zone_support();
            }
        }

        /// <summary>
        /// Check is timezone mode set support
        /// </summary>
        public static bool SupportTimeZoneMode
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Read-only; it is queried from native code on every access and not cached.
                return Interop.Internal.flag_time_zone_mode_support(); ;
            }
        }

        /// <summary>
        /// Check is DST set support
        /// </summary>
        public static bool SupportDst
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Reports whether DST can be set; the current DST state comes from IsDst.
                return Interop.Internal.flag_dst_support();
            }
        }

        /// <summary>
        /// check is dst option set
        /// </summary>
        public static bool IsDst
        {
            get
            {
                if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
                {
                    throw new UnauthorizedAccessException("Platform level signing is required");
                }

                // Queried from native code on every access; it is separate from the IsDst field
                // that the conversions fill from .NET.
                return Interop.Internal.flag_dst();
            }
        }
    }
}
