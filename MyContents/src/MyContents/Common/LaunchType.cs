/*
 * Launch modes of the app, numbered 0 to 3, with 0 for none.
 */
namespace MyContents.Common
{
	public static class LaunchType
	{
		public const int LAUNCH_TYPE_NONE = 0;
		public const int LAUNCH_TYPE_MYCONTENT = 1;
		public const int LAUNCH_TYPE_MUSICPLAYER = 2;
		public const int LAUNCH_TYPE_DMR = 3;
	}
}
