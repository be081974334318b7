namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The data that comes with a signal; see SignalCallbackObject.
    /// </summary>
    public class SignalData
    {
    }
}
