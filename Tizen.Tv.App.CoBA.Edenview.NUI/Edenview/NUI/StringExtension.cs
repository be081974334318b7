namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Text constants of the tile titles: a title breaks onto a second line at NEW_LINE.
    /// </summary>
    internal static class StringExtension
    {
        internal const string NEW_LINE = "\n";
    }
}
