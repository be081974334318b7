namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Device type of a share source or destination.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum DevType
    {
    }
}
