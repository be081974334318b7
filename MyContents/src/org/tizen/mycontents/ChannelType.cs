/*
 * Lists integer channel type codes, from CHANNEL_TYPE_UNKNOWN at -1 up to CHANNEL_TYPE_MAX.
 */
namespace org.tizen.mycontents
{
    public static class ChannelType
    {
        public const int CHANNEL_TYPE_UNKNOWN = -1;

        public const int CHANNEL_TYPE_ATV = 1;
        public const int CHANNEL_TYPE_DTV = 2;
        public const int CHANNEL_TYPE_CATV = 3;
        public const int CHANNEL_TYPE_CDTV = 4;
        /// <summary>
        /// Codes 5 and 6 are skipped, so checking that a value lies below CHANNEL_TYPE_MAX (10)
        /// does not prove it is defined.
        /// </summary>
        public const int CHANNEL_TYPE_SDTV = 7;
        public const int CHANNEL_TYPE_MEDIA = 8;
        public const int CHANNEL_TYPE_VIRTUAL = 9;
        public const int CHANNEL_TYPE_MAX = 10;
    }
}
