namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Class of a storage device.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum DeviceClass
    {
    }
}
