/*
 * Integer kinds of list item, numbered 0 to 12 with -1 for none; MediaType reuses the Video,
 * Photo, 360 photo, folder and up-folder values.
 */
namespace MyContents.Common
{
	public static class ContentItemType
	{
		public const int eItemNone = -1;
		public const int eItemVideo = 0;
		public const int eItemPhoto = 1;
		public const int eItemMusic =2;
		public const int eItemPvr = 3;
		public const int eItemUHDVideo = 4;
		public const int eItemSCSA = 5;
		public const int eItem360Video = 6 ;
		public const int eItem360Photo = 7 ;
		public const int eItemFolder = 8;
		public const int eItemGroup = 9;
		public const int eItemUpFolder= 10;
		public const int eItemPlaylist= 11;
		public const int eItemEmpty= 12;
		/// <summary>
		/// Equals the number of kinds 0 to 12, so it can size a per-kind array.
		/// </summary>
		public const int eItemTypeMax = 13;
	}
}
