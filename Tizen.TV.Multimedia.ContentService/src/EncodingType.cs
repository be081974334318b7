namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Encoding of a key frame buffer.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum EncodingType
    {
    }
}
