namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Order of the items in a page.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum PageOrder
    {
    }
}
