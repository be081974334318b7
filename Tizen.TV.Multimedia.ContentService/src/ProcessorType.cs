namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Kind of batch process run over an agent's items.
    /// </summary>
    /// <remarks>Values pass to and from the native side unchanged; no caller names a member.</remarks>
    public enum ProcessorType
    {
    }
}
