/*
 * Holds the log tag used by logging calls across these classes.
 */
namespace Tizen.Uix.Bixby
{
    internal static class Configuration
    {
        internal static string LogTag = "Tizen.Uix.Bixby";
    }
}
