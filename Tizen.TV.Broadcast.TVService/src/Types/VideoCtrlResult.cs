namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// What the TV service's source and video calls return: 1 is success.
    /// </summary>
    public enum VideoCtrlResult
    {
        ERROR = 0,
        SUCCESS = 1,
    }
}
