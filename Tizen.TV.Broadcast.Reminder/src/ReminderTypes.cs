namespace Tizen.TV.Broadcast.Reminder
{
    /// <summary>
    /// Manual repeat of a reminder.
    /// </summary>
    public enum EReminderManualRepeat
    {
        REMINDER_MANUAL_NONE = 0
    }

    /// <summary>
    /// How a reminder was created.
    /// </summary>
    public enum ECreationType
    {
        RESERVE_EPG = 0
    }

    /// <summary>
    /// What a reminder reserves.
    /// </summary>
    public enum EReserveType
    {
        RESERVE_NOTHING = 0
    }

    /// <summary>
    /// How often a reminder repeats.
    /// </summary>
    public enum EReminderRepeatType
    {
        REMINDER_REPEAT_ONCE = 0
    }

    /// <summary>
    /// Stream type of the reminded event.
    /// </summary>
    public enum EReminderStreamType
    {
        REMINDER_STREAM_NORMAL = 0
    }

    /// <summary>
    /// Style of the notification a reminder shows.
    /// </summary>
    public enum ENotificationStyleType
    {
        DEFAULT = 0
    }
}
