namespace MyContents.Common
{
	/// <summary>
	/// This is wrapper class for whole defines
	/// And also includes app's version code
	/// </summary>
	public static class Config
	{
		public const int ALL = 0;
		public const string app_id = "com.quavilor.tv.mycontents";
		/// <summary>
		/// Both parts are const, so the version string is built at compile time with " - " between
		/// the official version and the build stamp.
		/// </summary>
		public const string offical_version = "19.04021"
;
		public const string app_version = offical_version + " - " 		
									  + "201904021800";
	}
}
