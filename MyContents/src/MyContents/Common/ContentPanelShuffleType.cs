/*
 * Shuffle setting for the content panel: 0 off, 1 on.
 */
namespace MyContents.Common
{
	public static class ContentPanelShuffleType
	{
		public const int Off = 0;
		public const int On = 1;
	}
}
