namespace Tizen.TV.Application.Utility
{
    /// <summary>
    /// TVTimer
    /// </summary>
    internal class TVTimer
    {
        /// <summary>
        /// The native TV timer results, cast straight from the native int (platform error codes).
        /// </summary>
        internal enum TVTimerError
        {
            None = 0,
            OutOfMemory = -12,
            InvalidParameter = -22,
            IoError = -5,
            OperationUnknown = -1073741824,
            PermissionDenied = -13,
            NoSuchTimer = -1073741823,
            TVTimerTimeNotInitialized = -1073741822,
        }
    }
}
