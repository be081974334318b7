namespace MyContents.Common
{
	/// <summary>
	/// The item kinds the grid's focus and info lines tell apart, in the ContentItemType values an
	/// item's MediaItemType holds; kinds ContentItemType has no value for come after its last one.
	/// </summary>
	public static class MUXPB
	{
		public enum MediaItemType
		{
			Video = ContentItemType.eItemVideo,
			Image = ContentItemType.eItemPhoto,
			Audio = ContentItemType.eItemMusic,
			Recorded = ContentItemType.eItemPvr,
			Folder = ContentItemType.eItemFolder,
			AlbumItem = ContentItemType.eItemGroup,
			Document = ContentItemType.eItemTypeMax,
			Product,
			All,
		}
	}
}
