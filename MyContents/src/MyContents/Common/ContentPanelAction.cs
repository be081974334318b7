/*
 * Content panel button actions numbered 0 to 7, with -1 (Unplay) outside that range.
 */
namespace MyContents.Common
{
	public static class ContentPanelAction
	{
		public const int Unplay = -1;
		public const int Play = 0;
		public const int Pause = 1;
		public const int Stop = 2;
		public const int Next = 3;
		public const int Previous = 4;
		public const int FastForward = 5;
		public const int Rewind = 6;
		public const int Toggle = 7;
	}
}
