namespace Tizen.TV.Chooser.Common
{
    /// <summary>
    /// The chooser's drawing options that its views read: the chooser draws no focus border around its items.
    /// </summary>
    public static class ChooserDefine
    {
        public static bool ApplyFocusBorder = false;
        public static float FocusBorderSize = 0;
    }

    /// <summary>
    /// Writes an object dump to the log under its own tag.
    /// </summary>
    internal static class DebugLogger
    {
        internal static void LogObjectDump(string value, string tag, ChooserLogger.LogLevel level)
        {
            InternalLog.Error(tag, value);
        }
    }
}
