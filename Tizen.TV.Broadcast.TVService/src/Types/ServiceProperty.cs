namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Column ids of the service table. CriteriaHelper and ServiceData key their values by these.
    /// </summary>
    public static class EServiceProperty
    {
        public const int EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM = 1;	/**<ChannelType of the service*/
        public const int EINCOMING_SERVICE_PROPERTY_CHANNEL_NUM_INTEGER = 2;
        public const int EINCOMING_SERVICE_PROPERTY_SERVICE_TYPE_ENUM = 3;	/**<1 TV, 2 radio, 3 other*/
        public const int EINCOMING_SERVICE_PROPERTY_IS_DIGITAL_BOOL = 4;
        public const int EINCOMING_SERVICE_PROPERTY_IS_SCRAMBLED_BOOL = 5;
        public const int EINCOMING_SERVICE_PROPERTY_SKIPPED_INTEGER = 6;
        public const int EINCOMING_SERVICE_PROPERTY_FAVORITE_ID_INTEGER = 7;
        public const int EINCOMING_SERVICE_PROPERTY_FAVORITE_NUMBER = 8;
        public const int EINCOMING_SERVICE_PROPERTY_SATELLITE_TABLE_ID_INTEGER = 9;
        public const int EINCOMING_SERVICE_PROPERTY_BOUQUET_ID_LONGINT = 10;
        public const int EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT = 12;
        public const int EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER = 13;
        public const int EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER = 14;
        public const int EINCOMING_SERVICE_PROPERTY_SERVICE_NAME = 16;
    }

    /// <summary>
    /// Column ids of the event (program) table.
    /// </summary>
    public static class EEventProperty
    {
        public const int EEVENT_PROPERTY_GENRE_CONTENT_NIBBLE1_INTEGER = 0;
    }
}
