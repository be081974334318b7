/*
 * App lifecycle states: launch states are 0 and 1, activity states are 2 to 5, and -1 means no
 * status.
 */
namespace MyContents.Common
{
	/// <summary>
	/// Status type
	/// </summary>
	public static class Status
	{
		public const int STATUS_NONE = -1;
		public const int STATUS_FIRST_LAUNCH = 0;
		public const int STATUS_RESET_LAUNCH = 1;
		public const int STATUS_ACTIVE = 2;
		public const int STATUS_DEACTIVE = 3;
		public const int STATUS_PAUSE = 4;
		public const int STATUS_RESUME = 5;
	}
}
