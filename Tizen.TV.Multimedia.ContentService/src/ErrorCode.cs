namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Result of a CSF call. Zero is success; any other value is the native error code, passed
    /// through unchanged.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
    }
}
