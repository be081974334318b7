namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// Order of the lists a client hands out: as the cloud sent them (by Index) or most used first
    /// (by Score).
    /// </summary>
    public enum OrderingOption
    {
        AsCloudSent,
        AsFrequentlyUsed
    }

    /// <summary>
    /// Client state as the native service reports it; the native integer is cast to this type.
    /// </summary>
    public enum ClientStatus
    {
        NetworkDisable
    }

    /// <summary>
    /// Client event types, parsed by name from the "Type" of a ClientEvent.
    /// </summary>
    public enum ClientEventType
    {
        PlaceListChanged,
        DeviceListChanged,
        ModeListChanged,
        ConnectionStatusChanged,
        AccessaryListResult,
        ConnectionFailEvent,
        MaxEvent
    }

    /// <summary>
    /// Device state, parsed by name from the "State" the service sends.
    /// </summary>
    public enum DeviceStatus
    {
        UNKNOWN
    }

    /// <summary>
    /// Notification type of a resource, parsed by name; NONE marks a resource without one.
    /// </summary>
    public enum NotificationType
    {
        NONE
    }
}
