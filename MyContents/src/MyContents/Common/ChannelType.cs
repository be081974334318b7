/*
 * Integer channel-type codes; the numbering skips 5 and 6, and -1 marks an unknown channel.
 */
namespace MyContents.Common
{
	/// <summary>
	/// ChannelType definition.
	/// </summary>
	public static class ChannelType
	{
		public const int CHANNEL_TYPE_UNKNOWN = -1;
		public const int CHANNEL_TYPE_ATV = 1;
		public const int CHANNEL_TYPE_DTV = 2;
		public const int CHANNEL_TYPE_CATV = 3;
		public const int CHANNEL_TYPE_CDTV = 4;
		public const int CHANNEL_TYPE_SDTV = 7;
		public const int CHANNEL_TYPE_MEDIA = 8;
		public const int CHANNEL_TYPE_VIRTUAL = 9;
		/// <summary>
		/// One above the highest code, CHANNEL_TYPE_VIRTUAL (9).
		/// </summary>
		public const int CHANNEL_TYPE_MAX = 10;
	}
}
