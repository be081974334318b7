/*
 * Repeat modes for the content panel, with -1 meaning Unplay.
 */
namespace MyContents.Common
{
	public static class ContentPanelRepeatType
	{
		public const int Unplay = -1;
		public const int Off = 0;
		public const int On = 1;
		public const int OneMedia = 2;
	}
}
