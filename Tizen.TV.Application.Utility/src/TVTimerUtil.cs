/*
 * Internal helpers for the TV timer code. One turns a TVTimer error code into a readable name; the
 * others convert between DateTime and TimeUtil.TM, whose year counts from 1900 and whose month
 * counts from 0. The two conversions apply and undo the same offsets for date and time-of-day
 * fields. DateTimeToTm leaves WDay, YDay and IsDst at zero, and TmToDateTime ignores them.
 */
namespace Tizen.TV.Application.Utility
{
    using System;

    /// <summary>
    /// TVTimer Util class
    /// </summary>
    internal class TVTimerUtil
    {
        /// <summary>
        /// error string (Debug Only)
        /// </summary>
        public static string ErrorToString(int error)
        {
            string strError = "Unknown";
            // The int is cast to the enum without validation. Values matching no case fall to
            // default and return "Unknown", and OperationUnknown returns the same string.
            switch ((TVTimer.TVTimerError)error)
            {
                case TVTimer.TVTimerError.None:
                    strError = "None";
                    break;
                case TVTimer.TVTimerError.OutOfMemory:
                    strError = "OutOfMemory";
                    break;
                case TVTimer.TVTimerError.InvalidParameter:
                    strError = "InvalidParameter";
                    break;
                case TVTimer.TVTimerError.IoError:
                    strError = "IoError";
                    break;
                case TVTimer.TVTimerError.OperationUnknown:
                    strError = "Unknown";
                    break;
                case TVTimer.TVTimerError.PermissionDenied:
                    strError = "PermissionDenied";
                    break;
                case TVTimer.TVTimerError.NoSuchTimer:
                    strError = "NoSuchTimer";
                    break;
                case TVTimer.TVTimerError.TVTimerTimeNotInitialized:
                    strError = "TVTimerErrorTimeNotInitialized";
                    break;
                default:
                    strError = "Unknown";
                    break;
            }

            return strError;
        }

        /// <summary>
        /// Convert DateTime to TM
        /// </summary>
        public static TimeUtil.TM DateTimeToTm(DateTime time)
        {
            // Example: 15 March 2024 10:05:30 gives Year 124, Mon 2, MDay 15, Hour 10, Min 5, Sec
            // 30. Milliseconds and DateTimeKind are not carried over.
            TimeUtil.TM tm = new TimeUtil.TM
            {
                Year = time.Year-1900,
                Mon = time.Month-1,
                MDay = time.Day,
                Hour = time.Hour,
                Min = time.Minute,
                Sec = time.Second,
            };

            return tm;
        }

        /// <summary>
        /// Convert TM to DateTime
        /// </summary>
        public static DateTime TmToDateTime(TimeUtil.TM tm)
        {
            // Logs the fields with the offsets already undone, as they will be passed to the
            // constructor.
            Log.Info("TVTimer", "year:" + (tm.Year+1900) + " Month:" + (tm.Mon+1) + " Day:" + (tm.MDay) + " Hour:" + (tm.Hour) + " Min:" + (tm.Min) + " Sec:" + (tm.Sec));

            // Reverses the offsets; the DateTime constructor throws ArgumentOutOfRangeException if
            // the fields do not form a valid date, for example Mon 12, which becomes month 13. The
            // result has Kind Unspecified.
            return new DateTime(tm.Year+1900, tm.Mon+1, tm.MDay, tm.Hour, tm.Min, tm.Sec);
        }
    }
}
