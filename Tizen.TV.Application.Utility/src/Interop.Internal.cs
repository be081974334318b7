using System.Runtime.InteropServices;
using Tizen.TV.Application.Utility;

internal static partial class Interop
{
    /// <summary>
    /// The native time calls of TimeUtil, in the library the part's other calls use. Times cross
    /// as tm (Year since 1900, Mon 0-11) or as unsigned seconds.
    /// </summary>
    internal static class Internal
    {
        const string Libc = "libc";

        [DllImport(Libc)]
        internal static extern uint unsiged_timegm(ref TimeUtil.TM tm);

        [DllImport(Libc)]
        internal static extern TimeUtil.TM convert_to_localtime(uint time);

        [DllImport(Libc)]
        internal static extern TimeUtil.TM convert_to_utctime(TimeUtil.TM tm);

        [DllImport(Libc)]
        internal static extern bool set_manual_time(int hour, int min, int sec);

        [DllImport(Libc)]
        internal static extern bool set_manual_date(int year, int month, int day);

        [DllImport(Libc)]
        internal static extern string get_date_time_string(uint time, int formatType, bool fullFormat);

        [DllImport(Libc)]
        internal static extern int get_current_time(out int year, out int month, out int day, out int hour, out int min, out int sec);

        [DllImport(Libc)]
        internal static extern uint get_current_time_raw();

        [DllImport(Libc)]
        internal static extern int get_time_offset();

        [DllImport(Libc)]
        internal static extern TimeUtil.ClockModeType get_clock_mode();

        [DllImport(Libc)]
        internal static extern bool set_clock_mode(TimeUtil.ClockModeType mode);

        [DllImport(Libc)]
        internal static extern TimeUtil.TimeZoneType get_time_zone();

        [DllImport(Libc)]
        internal static extern bool set_time_zone(TimeUtil.TimeZoneType timeZone);

        [DllImport(Libc)]
        internal static extern TimeUtil.DSTType get_dst_type();

        [DllImport(Libc)]
        internal static extern bool set_dst_type(TimeUtil.DSTType dstType);

        [DllImport(Libc)]
        internal static extern bool flag_24hour_support();

        [DllImport(Libc)]
        internal static extern bool flag_time_zone_support();

        [DllImport(Libc)]
        internal static extern bool flag_time_zone_mode_support();

        [DllImport(Libc)]
        internal static extern bool flag_dst_support();

        [DllImport(Libc)]
        internal static extern bool flag_dst();
    }
}
