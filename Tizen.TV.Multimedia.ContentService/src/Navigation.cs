namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Navigation mode of an agent's list.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum Navigation
    {
    }
}
