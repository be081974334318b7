namespace MyContents.Common
{
	/// <summary>
	/// These values are used in csf for indicating media type
	/// </summary>
	public static class MediaType
	{
		/// <summary>
		/// These values match the ContentItemType values for video, photo, music, PVR and SCSA (0
		/// to 3 and 5). Keep the two classes in step. 4 is not a media type here.
		/// </summary>
		public const int MEDIA_VIDEO = 0;
		public const int MEDIA_PHOTO = 1;
		public const int MEDIA_MUSIC = 2;
		public const int MEDIA_PVR = 3;
		public const int MEDIA_SCSA = 5;

		/// <summary>
		/// The item kinds the photo tiles tell apart, in ContentItemType's values.
		/// </summary>
		public const int Video = ContentItemType.eItemVideo;
		public const int Photo = ContentItemType.eItemPhoto;
		public const int Content360Photo = ContentItemType.eItem360Photo;
		public const int Folder = ContentItemType.eItemFolder;
		public const int Back = ContentItemType.eItemUpFolder;
	}
}
