namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Style of the data a list request returns.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum DataStyle
    {
    }
}
