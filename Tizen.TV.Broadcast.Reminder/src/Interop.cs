internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// The native client library of the reminder service.
        /// </summary>
        public const string Reminder = "libreminder-api.so";
    }

    /// <summary>
    /// The log of the reminder API, written through the platform log under the REMINDER tag.
    /// </summary>
    internal static class Logger
    {
        private const string Tag = "REMINDER";

        public static void Error(string message)
        {
            global::Tizen.Log.Error(Tag, message);
        }
    }
}
