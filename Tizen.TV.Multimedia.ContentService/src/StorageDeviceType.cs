namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Kind of storage device a storage list is asked for.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum StorageDeviceType
    {
    }
}
