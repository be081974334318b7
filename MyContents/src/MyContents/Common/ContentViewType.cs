namespace MyContents.Common
{
	/// <summary>
	/// contant view type definition.
	/// </summary>
	public static class ContentViewType
	{
		/// <summary>
		/// ALL (0) is both the default view and the "no filter" value. It matches Config.ALL.
		/// </summary>
		public const int ALL = 0;
		public const int VIDEO  = 1;
		public const int PHOTO = 2;
		public const int MUSIC = 3;
		public const int RECORD = 4;
	}
}
